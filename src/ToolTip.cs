using UnityEngine;

/// <summary>
/// A short message shown beside a point of the screen (UI/ToolTip under the UI root); showing one
/// takes the place of the one before.
/// </summary>
public class ToolTip : MonoBehaviour
{
    private const string PrefabPath = "UI/ToolTip";

    /// <summary>
    /// Which side of the point the message sits on.
    /// </summary>
    public enum Alignment
    {
        Top,
        Bottom
    }

    public class Parameters
    {
        /// <summary>
        /// The text or its string id.
        /// </summary>
        public string messageText;
        public Vector2 screenPoint;
        public Alignment alignment;
        public Vector2 offset;
        /// <summary>
        /// In a mirrored window the offset is mirrored too.
        /// </summary>
        public bool windowFlipped;
    }

    private static ToolTip _current;

    [SerializeField] private UILabel _label;

    public static void Show(Parameters p)
    {
        DismissCurrentToolTip(false);
        _current = NGUITools.AddChild(WindowManager.Instance.GetUiRoot(), Resources.Load<GameObject>(PrefabPath)).GetComponent<ToolTip>();
        FuseUtil.SafeSetText(_current._label, p.messageText);
        float side = _current._label.height * 0.5f;
        float x = p.screenPoint.x + (p.windowFlipped ? -p.offset.x : p.offset.x);
        float y = p.screenPoint.y + p.offset.y + (p.alignment == Alignment.Bottom ? -side : side);
        _current.transform.position = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// Takes the message away, at once or at the end of the frame.
    /// </summary>
    public static void DismissCurrentToolTip(bool immediate)
    {
        if (_current != null)
        {
            if (immediate)
            {
                DestroyImmediate(_current.gameObject);
            }
            else
            {
                Destroy(_current.gameObject);
            }
        }
        _current = null;
    }
}
