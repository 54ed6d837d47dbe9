using UnityEngine;

namespace SOLTALIX.UI.MOTD
{
    /// <summary>
    /// The full view of one message of the day: its title and text, a close button, and a swipe
    /// (the drag NGUI reports, from its first move to its end) that asks for a neighbour.
    /// </summary>
    public class TransformersMOTDFullDisplay : MonoBehaviour
    {
        [SerializeField] private UILabel _titleLabel;
        [SerializeField] private UILabel _bodyLabel;

        public EB.Action CloseClicked;

        /// <summary>
        /// Raised at the end of a swipe, with true when it went to the left.
        /// </summary>
        public event EB.Action<bool> OnDragged;

        private MOTDTemplate _data;
        private float _dragX;

        void Awake()
        {
            TformUIUtil.SetButtonOnClickEvent(EB.Util.GetObjectExactMatch(gameObject, "CloseButton"), go => FuseUtil.SafeInvoke(CloseClicked));
        }

        /// <summary>
        /// Shows the message; onReady runs once it is shown.
        /// </summary>
        public void SetData(MOTDTemplate data, EB.Action onReady)
        {
            _data = data;
            FuseUtil.SafeSetText(_titleLabel, data.Title);
            FuseUtil.SafeSetText(_bodyLabel, data.Body);
            FuseUtil.SafeInvoke(onReady);
        }

        public MOTDTemplate GetData()
        {
            return _data;
        }

        void OnDrag(Vector2 delta)
        {
            _dragX += delta.x;
        }

        void OnDragEnd()
        {
            if (_dragX != 0f && OnDragged != null)
            {
                OnDragged(_dragX < 0f);
            }
            _dragX = 0f;
        }
    }
}
