using System.Collections;
using UnityEngine;

namespace SOLTALIX.UI.FuseODRBlocker
{
    /// <summary>
    /// The download blocker: while its model (the ODR manager's listener) reports a required
    /// download, the required-download displays (_requiredODRContainer) are shown;
    /// _anyDownloadODRContainer holds the progress bar of any download.
    /// </summary>
    public class FuseODRBlockerPresentation : MonoBehaviour
    {
        [SerializeField] protected GameObject _requiredODRContainer;
        [SerializeField] protected GameObject _anyDownloadODRContainer;

        protected bool _requiredODRDisplayWasEnabled;
        private IFuseODRBlockerModel _model;

        private IEnumerator Start()
        {
            yield return Initialize();
        }

        protected virtual IEnumerator Initialize()
        {
            _model = EB.Sparx.Hub.Instance.ODRManager.Listener;
            yield break;
        }

        protected virtual void Update()
        {
            bool required = _model != null && _model.GetDownloadingODR(true) != null;
            if (required != _requiredODRDisplayWasEnabled)
            {
                SetRequiredODRDisplaysEnabled(required);
            }
        }

        protected virtual void SetRequiredODRDisplaysEnabled(bool isEnabled, bool immediate = false)
        {
            _requiredODRDisplayWasEnabled = isEnabled;
            FuseUtil.SafeSetActive(_requiredODRContainer, isEnabled);
        }
    }
}
