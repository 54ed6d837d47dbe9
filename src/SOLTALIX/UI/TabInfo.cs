using UnityEngine;

namespace SOLTALIX.UI
{
    /// <summary>
    /// One tab of a tab bar: its name and, while it is the selected one, its selection mark.
    /// </summary>
    public class TabInfo : MonoBehaviour
    {
        [SerializeField] private UILabel _label;
        [SerializeField] private GameObject _selectedMark;

        public void Init(string tabName)
        {
            FuseUtil.SafeSetText(_label, tabName);
        }

        public void SetSelected(bool selected)
        {
            _selectedMark.SetActive(selected);
        }
    }
}
