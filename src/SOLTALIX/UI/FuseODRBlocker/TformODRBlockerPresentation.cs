/*
 * Customises the ODR blocker so that it works together with the window on the "Loading" layer and
 * with a custom Fte layout. When the required displays turn on while a loading screen is open, it
 * hides its own background, notifies the loading presentation, and starts its spinner at the
 * progress the loading presentation reports. Update switches the background back on once neither a
 * loading screen nor the custom Fte layout is showing. OnCustomFteLoadingScreenOpen and
 * OnCustomFteLoadingScreenClosed set _customFteLoadingScreenOpen and move the label and
 * progress-bar containers between their custom and default anchors. _loadingPresentation can be
 * null, so each use looks it up again first.
 */
using UnityEngine;
using System.Collections;
using SOLTALIX.UI.Loading;

namespace SOLTALIX.UI.FuseODRBlocker
{
	public class TformODRBlockerPresentation : FuseODRBlockerPresentation
	{
        [SerializeField] private GameObject _background;
        [SerializeField] private Transform _loadingLabelDefaultAnchor;
        [SerializeField] private Transform _progressBarDefaultAnchor;
        [SerializeField] private Transform _loadingLabelCustomFteAnchor;
        [SerializeField] private Transform _progressBarCustomFteAnchor;
        [SerializeField] private Transform _progressBarContainer;
        [SerializeField] private Transform _loadingLabelContainer;

        protected UITransition _loadingSpinner;
        protected TransformersLoadingPresentation _loadingPresentation;
        private UISprite _anyDownloadFG;
        /// <summary>
        /// ShowAnyDisplayProgressBar swaps the FG sprite between these colours. The hidden colour
        /// is fully transparent, so the bar disappears without being deactivated.
        /// </summary>
        private Color _visibleColor = new Color(76f / 255f, 173f / 255f, 204f / 255f, 1f);
        private Color _hiddenColor = new Color(0, 0, 0, 0);
        /// <summary>
        /// SetRequiredODRDisplaysEnabled and Update read this flag, so the background stays off
        /// while the custom layout is open.
        /// </summary>
        private bool _customFteLoadingScreenOpen;

        protected override IEnumerator Initialize()
		{
			yield return base.Initialize();
    
            EB.UIUtils.WaitForPresentation(this);

            _loadingSpinner = EB.Util.FindComponent<UITransition>(gameObject, "LoadingSpinner");
            if (_loadingSpinner != null)
            {
                UIPanel panel = _loadingSpinner.GetComponent<UIPanel>();

                // The spinner panel starts fully transparent.
                if (panel != null)
                    panel.alpha = 0;
            }

            // _anyDownloadODRContainer belongs to the base class; the FG sprite under it is the
            // one ShowAnyDisplayProgressBar tints.
            _anyDownloadFG = EB.Util.FindComponent<UISprite>(_anyDownloadODRContainer, "FG");
            _loadingPresentation = GetLoadingPresentation();
        }

        protected TransformersLoadingPresentation GetLoadingPresentation()
        {
            // Returns the TransformersLoadingPresentation of the top window on the "Loading"
            // layer. It returns null when that layer has no entry or nothing is on top of it.
            WindowManager.WindowLayer windowLayer = WindowLayerManager.Instance.GetByName("Loading");

            if (windowLayer != null)
            {
                WindowManager.WindowInfo windowInfo = WindowManager.Instance.Peek(windowLayer);

                if (windowInfo != null)
                {
                    return EB.Util.FindComponent<TransformersLoadingPresentation>(windowInfo.screenObject);
                }
            }

            return null;
        }

        protected override void SetRequiredODRDisplaysEnabled(bool isEnabled, bool immediate = false)
		{
            // This branch runs only on a change from disabled to enabled. Enabling again while
            // already enabled skips it, but the disabled branch runs on every call with false.
            if (_requiredODRDisplayWasEnabled != isEnabled && isEnabled)
            {
                if (WindowManager.Instance.IsLoadingScreenOpen())
                {
                    FuseUtil.SafeSetActive(_background, false);

                    if (_loadingPresentation == null)
                        _loadingPresentation = GetLoadingPresentation();

                    if (_loadingPresentation != null)
                        _loadingPresentation.OnShowOdrBlocker();
                }
                else if (!_customFteLoadingScreenOpen)
                {
                    // With no loading screen and no custom layout open, the default layout is
                    // restored: background, spinner and default anchors.
                    OnCustomFteLoadingScreenClosed();
                }

                if (_loadingSpinner != null)
                {
                    UITransition.Transition transition = _loadingSpinner.GetTransition("SPIN");

                    if (transition != null)
                    {
                        // The spinner is paused and then restarted at the loading presentation's
                        // progress so that the two spinners line up. For example, 0.4 jumps to
                        // 0.4, while 0 plays from the start.
                        transition.Pause();

                        float progress = GetLoadingSpinnerProgress();

                        if (progress == 0)
                            transition.Play(null, false);
                        else
                            transition.JumpToProgress(progress, true, null, false);
                    }
                }
            }
            else if (!isEnabled)
            {
                if (_loadingPresentation == null)
                    _loadingPresentation = GetLoadingPresentation();

                if (_loadingPresentation != null)
                    _loadingPresentation.OnHideOdrBlocker();
            }

            // On every path the base method runs after the custom handling.
            base.SetRequiredODRDisplaysEnabled(isEnabled, immediate);
		}

        protected override void Update()
        {
            // This turns the background back on after it was hidden for a loading screen. It stays
            // off while the custom Fte layout is open.
            if (!WindowManager.Instance.IsLoadingScreenOpen() && !FuseUtil.SafeIsActive(_background) && !_customFteLoadingScreenOpen)
                FuseUtil.SafeSetActive(_background, true);

            base.Update();
        }

        // this is messy, but is required for this specific usage
        protected float GetLoadingSpinnerProgress()
        {
            // If no loading presentation is found, the result stays 0, and the caller then plays
            // the spinner from the start.
            float progress = 0;

            if (_loadingPresentation == null)
                _loadingPresentation = GetLoadingPresentation();

            if (_loadingPresentation != null)
                progress = _loadingPresentation.GetLoadingSpinnerProgress();

            return progress;
        }

        // show/hide ODR blocker progress bar
        public void ShowAnyDisplayProgressBar(bool enable)
        {
            if (_anyDownloadFG != null)
                _anyDownloadFG.color = enable ? _visibleColor : _hiddenColor;
        }

        // below methods are used to adjust fte screens
        public void OnCustomFteLoadingScreenOpen()
        {
            // Each container move is skipped if the container or its anchor is unassigned.
            _customFteLoadingScreenOpen = true;

            FuseUtil.SafeSetActive(_background, false);
            FuseUtil.SafeSetActive(_loadingSpinner, false);

            if (_loadingLabelContainer != null && _loadingLabelCustomFteAnchor != null)
                _loadingLabelContainer.position = _loadingLabelCustomFteAnchor.position;

            if (_progressBarContainer != null && _progressBarCustomFteAnchor != null)
                _progressBarContainer.position = _progressBarCustomFteAnchor.position;
        }

        public void OnCustomFteLoadingScreenClosed()
        {
            // This is also called from SetRequiredODRDisplaysEnabled to restore the default
            // layout.
            _customFteLoadingScreenOpen = false;

            FuseUtil.SafeSetActive(_background, true);
            FuseUtil.SafeSetActive(_loadingSpinner, true);
             
            if (_loadingLabelContainer != null && _loadingLabelDefaultAnchor != null)
                _loadingLabelContainer.position = _loadingLabelDefaultAnchor.position;

            if (_progressBarContainer != null && _progressBarDefaultAnchor != null)
                _progressBarContainer.position = _progressBarDefaultAnchor.position;
        }
	}
}
