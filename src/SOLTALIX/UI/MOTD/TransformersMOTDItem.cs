using UnityEngine;

namespace SOLTALIX.UI.MOTD
{
    /// <summary>
    /// One slot of the message-of-the-day carousel: it shows the title of the message it holds,
    /// a highlight while selected, and raises OnClick when its button is touched.
    /// </summary>
    public class TransformersMOTDItem : MonoBehaviour
    {
        [SerializeField] private UILabel _titleLabel;
        [SerializeField] private GameObject _selectedObject;

        public EB.Action<TransformersMOTDItem, MOTDTemplate, EB.Action> OnClick;

        public MOTDTemplate AssignedData { get; private set; }

        public bool IsSelected { get; private set; }

        void Awake()
        {
            TformUIUtil.SetButtonOnClickEvent(gameObject, go => FuseUtil.SafeInvoke(OnClick, this, AssignedData, null));
        }

        public void SetData(MOTDTemplate data)
        {
            AssignedData = data;
            FuseUtil.SafeSetText(_titleLabel, data.Title);
        }

        public void SelectItem()
        {
            IsSelected = true;
            FuseUtil.SafeSetActive(_selectedObject, true);
        }

        public void DeselectItem()
        {
            IsSelected = false;
            FuseUtil.SafeSetActive(_selectedObject, false);
        }
    }
}
