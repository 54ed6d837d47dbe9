// Stand-in for the NGUI widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture):
// what a widget shows (text, sprite name, colour, alpha, size) is kept for the screen print, which
// is this stand-in's renderer; left and right anchors place a widget against another. Not NGUI's
// code.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The alpha on screen: this rect's own times every panel above it.</summary>
    public float finalAlpha
    {
        get
        {
            float a = alpha;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var panel = t.GetComponent<UIPanel>();
                if (panel != null) a *= panel.alpha;
            }
            return a;
        }
    }

    public GameObject cachedGameObject { get { return gameObject; } }

    public Transform cachedTransform { get { return transform; } }

    /// <summary>An edge's anchor: a point `relative` of the way across the target rect, plus `absolute`.</summary>
    public class AnchorPoint
    {
        public Transform target;
        public UIRect rect;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();

    /// <summary>Moves the rect onto its anchors (a panel has none to follow).</summary>
    public virtual void UpdateAnchors() { }

    // Anchors here hold their targets directly, so there is nothing cached to reset.
    public void ResetAndUpdateAnchors() { UpdateAnchors(); }
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    /// <summary>False keeps the widget off the screen while its object stays active.</summary>
    public bool isRendering = true;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    // The screen print reads each widget as it is, so a change has nothing to rebuild.
    public void SetDirty() { }

    public void MarkAsChanged() { }

    public void UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
    {
        isRendering = visibleByAlpha && visibleByPanel;
    }

    /// <summary>
    /// Widgets are centred on their position. An anchored edge moves the widget onto its anchor;
    /// with both edges anchored the widget also takes the width between them.
    /// </summary>
    public override void UpdateAnchors()
    {
        float? left = AnchorX(leftAnchor), right = AnchorX(rightAnchor);
        if (left == null && right == null) return;
        if (left != null && right != null) width = Mathf.RoundToInt(right.Value - left.Value);
        float x = left != null ? left.Value + width * 0.5f : right.Value - width * 0.5f;
        var p = transform.position;
        transform.position = new Vector3(x, p.y, p.z);
    }

    static float? AnchorX(AnchorPoint anchor)
    {
        var target = anchor.rect as UIWidget;
        if (anchor.target == null || target == null) return null;
        return anchor.target.position.x + target.width * (anchor.relative - 0.5f) + anchor.absolute;
    }
}

public class UILabel : UIWidget
{
    /// <summary>Text is not measured: the printed size is the label's own.</summary>
    public Vector2 printedSize { get { return new Vector2(width, height); } }

    [SerializeField] string mText = string.Empty;

    public bool supportEncoding = true;
    public int fontSize = 20;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == mText) return;
            mText = value ?? string.Empty;
            MarkAsChanged();
        }
    }

    /// <summary>
    /// Whether the text fits the label's one line, and the part that does. A glyph is taken as half
    /// the font size wide.
    /// </summary>
    public bool Wrap(string text, out string final)
    {
        text = text ?? string.Empty;
        int fits = Mathf.Max(0, width / Mathf.Max(1, fontSize / 2));
        final = text.Length <= fits ? text : text.Substring(0, fits);
        return text.Length <= fits;
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (value == mSpriteName) return;
            mSpriteName = value;
            MarkAsChanged();
        }
    }
}

/// <summary>Art is not shipped: a texture widget draws nothing but its size and colour.</summary>
public class UITexture : UIBasicSprite
{
}
