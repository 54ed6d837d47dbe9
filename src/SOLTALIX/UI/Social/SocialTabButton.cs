/*
 * Drives one tab button in the social hub UI. A Config, built from a hub state's info, supplies
 * the state id, text, icon, model and click handler. SetConfig swaps the active config and moves
 * the badge and sub-state event subscriptions from the old model to the new one. It keeps the
 * GameObject active only while the model reports its state visible, then starts the UpdateVisuals
 * coroutine. Start runs Initialize, which hides the root widget, sets up the badge and then marks
 * the button ready; ToggleVisible waits for that readiness and for any running visuals pass before
 * fading in or out, while ToggleSelected and ToggleEnabled pick the art state and input enabling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SOLTALIX.UI.Social
{
    public class SocialTabButton : MonoBehaviour, UIDependency
    {
        /// <summary>
        /// These are passed to _selectionAnim.PlayTransitionByName, so each picks a transition by
        /// its name.
        /// </summary>
        private const string SelectedState = "SELECTED";
        private const string DeselectedState = "DESELECTED";
        private const string DisabledState = "DISABLED";

        /// <summary>
        /// Set once at the end of Initialize; DoToggleVisible waits until it is true before showing
        /// or hiding.
        /// </summary>
        protected bool _isReady;
        //called when the _isReady flag is enabled
        protected EB.Action _onReadyCallback;
        //called when the deactivate method is called on this object
        protected EB.Action _onDeactivateCallback;
        //the coroutine for showing/hiding the button
        protected Coroutine _doToggleVisible;

        public class Config
        {
            public string StateID;
            public string ButtonText;
            //set as true for the default button
            public bool IsSelected;
            public string IconSpriteName;
            public EB.Action<SocialTabButton> OnClick;

            public SocialStateModelBase Model;

            public SocialStateModelBase.SubStateInfo SubStateInfo;

            public List<string> CountBadgeTags;

            /// <summary>
            /// Builds from hub state info; IsSelected, OnClick and SubStateInfo stay at their
            /// defaults for the caller to fill in.
            /// </summary>
            public Config(ISocialHubModel.StateInfo data)
            {
                StateID = data.StateData.Name;
                ButtonText = data.StateData.LocText;
                IconSpriteName = data.StateData.UnicodeIcon;
                Model = data.Model;
                CountBadgeTags = data.StateData.CountBadgeTags;
            }

            /// <summary>
            /// Copies id, text, icon and the model reference, and gives the clone its own
            /// CountBadgeTags list so edits to one list do not touch the other; IsSelected, OnClick
            /// and SubStateInfo are not copied.
            /// </summary>
            public Config(Config configToClone)
            {
                StateID = configToClone.StateID;
                ButtonText = configToClone.ButtonText;
                IconSpriteName = configToClone.IconSpriteName;
                Model = configToClone.Model;
                CountBadgeTags = new List<string>(configToClone.CountBadgeTags);
            }

            /// <summary>
            /// A config without a model counts as hidden; SetConfig uses this to decide whether the
            /// GameObject stays active.
            /// </summary>
            public bool IsVisible
            {
                get { return Model != null && Model.IsStateVisible(); }
            }
        }

        public bool IsSelected
        {
            get
            {
                return ActiveConfig != null && ActiveConfig.IsSelected;
            }
        }

        //the string id of the current active state for this button
        public string StateID
        {
            get
            {
                if (ActiveConfig == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ActiveConfig.StateID;
                }
            }
        }

        /// <summary>
        /// Returns empty rather than null when there is no config or no sub-state, so callers can
        /// compare it directly.
        /// </summary>
        public string SubStateID
        {
            get
            {
                if (ActiveConfig == null || ActiveConfig.SubStateInfo == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ActiveConfig.SubStateInfo.SubStateID;
                }
            }
        }

        //the configuration for the current state
        public Config ActiveConfig { get; protected set; }

        
        /// <summary>
        /// Last visibility applied by DoToggleVisible, used to skip a transition that would change
        /// nothing.
        /// </summary>
        private bool _visible;
        /// <summary>
        /// Set by ToggleEnabled and read only when ToggleSelected deselects the button.
        /// </summary>
        private bool _forceDisabled;

        /// <summary>
        /// Stays null until Initialize finds the instantiated badge; badge updates before then are
        /// dropped.
        /// </summary>
        private SocialBadge _badge;

        [SerializeField]
        protected BasicInputHandler _inputHandler;

		[SerializeField]
        protected UITransition _selectionAnim;

		[SerializeField]
		private UITransition _fadeTransition;

		[SerializeField]
		private AlignUIElements _contentAligner;
		
		[SerializeField]
		private UILabel _iconLabel;

        [SerializeField]
        private UILabel _label;
		
		[SerializeField]
		private GameObject _badgeContainer;

        /// <summary>
        /// Its alpha is the real show/hide switch: 0 hides the button and 1 shows it.
        /// </summary>
        protected UIWidget _rootWidget;

        //coroutine for updating the current visual display
        protected Coroutine _updateVisuals;

        public virtual bool IsReady()
        {
            return _isReady;
        }

        public EB.Action onReadyCallback
        {
            get { return _onReadyCallback; }
            set { _onReadyCallback = value; }
        }

        public EB.Action onDeactivateCallback
        {
            get { return _onDeactivateCallback; }
            set { _onDeactivateCallback = value; }
        }
        
        /// <summary>
        /// Unsubscribes from the old model and sub-state before assigning the new config, so a
        /// reused button stops reacting to the previous state's events. When the new model supports
        /// badges, the current badge state is pushed at once rather than waiting for the next
        /// event.
        /// </summary>
        public void SetConfig(Config config)
        {
            HaltUpdateVisuals();

            if (ActiveConfig != null && ActiveConfig.Model != null)
            {
                if (ActiveConfig.Model.SupportsBadges)
                {
                    ActiveConfig.Model.BadgeStateUpdated -= BadgeStateListener;

                    if (ActiveConfig.SubStateInfo != null)
                    {
                        ActiveConfig.SubStateInfo.BadgeStateUpdated -= BadgeStateListener;
                    }
                }

                ActiveConfig.Model.SubStatesUpdated -= SubStatesUpdated;
            }

            ActiveConfig = config;

            if (ActiveConfig != null && ActiveConfig.Model != null)
            {
                if (ActiveConfig.Model.SupportsBadges)
                {
                    ActiveConfig.Model.BadgeStateUpdated += BadgeStateListener;

                    if (ActiveConfig.SubStateInfo != null)
                    {
                        ActiveConfig.SubStateInfo.BadgeStateUpdated += BadgeStateListener;
                    }
                    
                    // The sub-state's badge state wins over the model's; with SubStateInfo set,
                    // the initial badge comes from the sub-state.
                    BadgeStateListener(ActiveConfig.SubStateInfo == null ? ActiveConfig.Model.GetBadgeState() : ActiveConfig.SubStateInfo.GetBadgeState());
                }
                else
                {
                    DisableBadgeDisplay();
                }

                ActiveConfig.Model.SubStatesUpdated += SubStatesUpdated;
            }

            // Deactivating here also fires OnDisable and so the deactivate callback; visuals are
            // refreshed only while the object is active.
            bool isActive = ActiveConfig != null && ActiveConfig.IsVisible;
            gameObject.SetActive(isActive);

            if (isActive)
            {
                StartUpdateVisuals();
            }
        }

        /// <summary>
        /// A sub-state change can change the label text, so the whole visuals pass is rerun.
        /// </summary>
        protected void SubStatesUpdated()
        {
            StartUpdateVisuals();
        }
        
        /// <summary>
        /// Shared handler for both model and sub-state badge events.
        /// </summary>
        protected void BadgeStateListener(SocialStateModelBase.BadgeState badgeState)
        {
            if (_badge != null)
            {
                _badge.SetBadgeState(badgeState);
            }
        }

        protected virtual void DisableBadgeDisplay()
        {
            if (_badge != null)
            {
                _badge.Hide(true);
            }
        }

        /// <summary>
        /// Stops any running pass first, so only one UpdateVisuals runs and _updateVisuals always
        /// refers to it.
        /// </summary>
        protected void StartUpdateVisuals()
        {
            HaltUpdateVisuals();

            _updateVisuals = EB.Coroutines.Run(this, UpdateVisuals());
        }

        protected void HaltUpdateVisuals()
        {
            if (_updateVisuals != null)
            {
                EB.Coroutines.Stop(_updateVisuals);
                _updateVisuals = null;
            }
        }

        /// <summary>
        /// The first frame sets the icon, realigns content, hooks the click handler and resets the
        /// art; the label is updated one frame later. Clearing _updateVisuals at the end releases
        /// DoToggleVisible's wait.
        /// </summary>
        protected IEnumerator UpdateVisuals()
        {
            if (ActiveConfig == null)
            {
                EB.Debug.LogWarning(string.Format("[SocialTabButton] UpdateVisuals: 'config' is NULL!!"));
                yield break;
            }
            
            if (_iconLabel != null && !string.IsNullOrEmpty(ActiveConfig.IconSpriteName))
            {
                _iconLabel.SafeSetActive(true);
                _iconLabel.text = ActiveConfig.IconSpriteName;
            }
            else
            {
                _iconLabel.SafeSetActive(false);
            }

            _contentAligner.SafeReposition();
            
            if (_inputHandler != null)
            {
                _inputHandler.SetOnClickEvent(OnClick);
            }

            // Always resets to the deselected art, even for a selected config; ToggleSelected
            // applies the selected art afterwards.
            SetButtonArtState(DeselectedState);

            // Follows the root widget, which stays at alpha 0 until ToggleVisible shows it.
            _visible = _rootWidget != null && _rootWidget.alpha > 0;

            yield return null;

            if (_label != null)
            {
                _label.SafeUpdateAnchors(true);

                string buttonText = null;

                // Text precedence: sub-state text, then the localized ButtonText key, then empty.
                // For example, if GetStateText returns an empty string and ButtonText is set, the
                // localized ButtonText is shown.
                if (ActiveConfig.SubStateInfo != null)
                {
                    buttonText = ActiveConfig.SubStateInfo.GetStateText();
                }
    
                if (string.IsNullOrEmpty(buttonText))
                {
                    if (string.IsNullOrEmpty(ActiveConfig.ButtonText))
                    {
                        _label.text = string.Empty;
                    }
                    else
                    {
                        buttonText = EB.Localizer.GetString(ActiveConfig.ButtonText);
                    }
                }

                _label.TruncateWithEllipsis(buttonText);
            }

            // Marks the pass as finished; DoToggleVisible polls this field.
            _updateVisuals = null;
        }

        /// <summary>
        /// Cancels any pending toggle, whose onComplete then never runs. When the object is
        /// inactive in the hierarchy, onComplete runs at once and alpha is left unchanged.
        /// </summary>
        public void ToggleVisible(bool visible, bool immediate, EB.Action onComplete = null, bool forceUpdate = false)
        {
            if (_doToggleVisible != null)
            {
                EB.Coroutines.Stop(_doToggleVisible);
                _doToggleVisible = null;
            }

            if (gameObject.activeInHierarchy)
            {
                _doToggleVisible = EB.Coroutines.Run(this, DoToggleVisible(visible, immediate, onComplete, forceUpdate));
            }
            else
            {
                onComplete.SafeInvoke();
            }
        }

        protected IEnumerator DoToggleVisible(bool visible, bool immediate, EB.Action onComplete, bool forceUpdate)
        {
            // Waits both for Initialize to finish and for any visuals pass, since that pass resets
            // _visible from the widget alpha.
            while (!_isReady || _updateVisuals != null)
            {
                yield return null;
            }

            // forceUpdate replays the transition even when the state already matches; otherwise a
            // matching state just runs onComplete.
            if (visible != _visible || forceUpdate)
            {
                if (visible)
                {
                    Show(immediate, onComplete);
                }
                else
                {
                    Hide(immediate, onComplete);
                }

                // Recorded as soon as the transition starts, not when it ends.
                _visible = visible;
            }
            else if (onComplete != null)
            {
                onComplete();
            }

            _doToggleVisible = null;
        }

        //set this button as selected (disabled)
        public void ToggleSelected(bool selected)
        {
            ActiveConfig.IsSelected = selected;

            if (selected)
            {
                SetButtonArtState(SelectedState);
                _inputHandler.SetEnabled(false, null);
            }
            else
            {
                SetButtonArtState(_forceDisabled ? DisabledState : DeselectedState);
                _inputHandler.SetEnabled(true);
            }
        }

        /// <summary>
        /// Pauses every playing transition first, so the previous state's animation does not keep
        /// running under the new one.
        /// </summary>
        protected virtual void SetButtonArtState(string state)
        {
			if (_selectionAnim != null)
			{
                List<UITransition.Transition> transitions = _selectionAnim.GetPlayingTransitions();
                if (transitions != null)
                {
                    for (int i = 0, iMax = transitions.Count; i < iMax; ++i)
                    {
                        UITransition.Transition transition = transitions[i];
                        transition.Pause();
                    }
                }
                _selectionAnim.PlayTransitionByName(state);
			}
			else
			{
				EB.Debug.Log("[SocialTabButton] _selectionAnim missing");
			}
        }

        //disable this button so it cannot be selected
        public void ToggleEnabled(bool enabled)
        {
            _forceDisabled = !enabled;
        }

        /// <summary>
        /// Alpha goes to 1 before the fade, so the fade runs on a visible widget; onComplete is
        /// handed to TransitionIn, or invoked directly when immediate or when there is no fade.
        /// </summary>
        private void Show(bool immediate = false, EB.Action onComplete = null)
        {
            if (_rootWidget != null)
            {
                _rootWidget.alpha = 1;

                if (!immediate && _fadeTransition != null)
                {
                    _fadeTransition.TransitionIn(onComplete);
                }
                else
                {
                    onComplete.SafeInvoke();
                }
            }
            else
            {
                EB.Debug.LogError("_rootWidget is missing!");
            }
        }

        /// <summary>
        /// On the animated path, alpha drops to 0 only after the fade-out finishes, inside a
        /// callback wrapped with this component. When the fade object is inactive in the hierarchy,
        /// only onComplete runs.
        /// </summary>
        private void Hide(bool immediate = false, EB.Action onComplete = null)
        {
            if (!immediate && _fadeTransition != null)
            {
                if (_fadeTransition.gameObject.activeInHierarchy)
                {
                    _fadeTransition.TransitionOut(EB.SafeAction.Wrap(this, () =>
                    {
                        if (_rootWidget != null)
                        {
                            _rootWidget.alpha = 0;
                        }

                        onComplete.SafeInvoke();
                    }));
                }
                else
                {
                    onComplete.SafeInvoke();
                }
            }
            else
            {
                if (_rootWidget != null)
                {
                    _rootWidget.alpha = 0;
                }

                onComplete.SafeInvoke();
            }
        }

        /// <summary>
        /// Forwards the click to the config's handler only while this tab is not selected.
        /// </summary>
        private void OnClick(GameObject clickedObj)
        {
            if (!ActiveConfig.IsSelected)
            {
                if (ActiveConfig != null && ActiveConfig.OnClick != null)
                {
                    ActiveConfig.OnClick(this);
                }
            }
        }

        /// <summary>
        /// Runs on every disable, including when SetConfig deactivates the button.
        /// </summary>
        protected virtual void OnDisable()
        {
            _onDeactivateCallback.SafeInvoke();
        }

        protected virtual void Start()
        {
            EB.Coroutines.Run(this, Initialize());
        }

        /// <summary>
        /// Starts the button hidden at alpha 0 until ToggleVisible shows it. The badge prefab is
        /// assigned to a child SharedComponentInstance named BadgeContainer, and its SocialBadge is
        /// taken once presentation finishes. _isReady is set even if the prefab or container is
        /// missing, and the ready callback fires only once.
        /// </summary>
        protected virtual IEnumerator Initialize()
        {
            _rootWidget = EB.Util.FindComponent<UIWidget>(gameObject);
            if (_rootWidget != null)
            {
                _rootWidget.alpha = 0;
            }

            GameObject prefab = SOLTALIX.Assets.Load<GameObject>(SocialBadge.Config.PrefabPath);
            if (prefab != null)
            {
                SharedComponentInstance badgeContainer = EB.Util.FindComponent<SharedComponentInstance>(gameObject, "BadgeContainer");
                if (badgeContainer != null)
                {
                    badgeContainer.prefab = prefab;
                    yield return EB.Coroutines.Run(this, EB.UIUtils.WaitForPresentation(badgeContainer));

                    _badge = EB.Util.FindComponent<SocialBadge>(badgeContainer.instance);
                }
            }

            if (!_isReady)
            {
                _isReady = true;
                _onReadyCallback.SafeInvoke();
            }
        }
    }
}
