using UnityEngine;

namespace SOLTALIX.UI.Loading
{
    /// <summary>
    /// The loading screen: its spinner ("SPIN" on _loadingSpinner) turns from the start; while the
    /// download blocker shows over it, the blocker's spinner takes its place.
    /// </summary>
    public class TransformersLoadingPresentation : MonoBehaviour
    {
        [SerializeField] private UITransition _loadingSpinner;

        void Start()
        {
            _loadingSpinner.GetTransition("SPIN").PlaySafe();
        }

        public float GetLoadingSpinnerProgress()
        {
            UITransition.Transition spin = _loadingSpinner.GetTransition("SPIN");
            return spin != null ? spin.Progress : 0f;
        }

        public void OnShowOdrBlocker()
        {
            FuseUtil.SafeSetActive(_loadingSpinner, false);
        }

        public void OnHideOdrBlocker()
        {
            FuseUtil.SafeSetActive(_loadingSpinner, true);
        }
    }
}
