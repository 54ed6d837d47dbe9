using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SOLTALIX.UI.Social.Chat
{
    public class ChatItemPortraitPresentation : MonoBehaviour
    {
        protected BasicInputHandler _inputHandler;
        protected UIRect _inputHandlerRect;
        protected UITransition _highlightTransition = null;
        protected UIPanel _panel;

        protected ChatItemModel _model;

        /// <summary>
        /// Assigns the model the presentation will use, and subscribes to receive callbacks/events.
        /// </summary>
        public virtual void AssignModel(ChatItemModel model)
        {
            // Reassigning the same model is ignored, so ShowData is never subscribed twice.
            if (_model != model)
            {
                if (_model != null)
                {
                    // The old model is unsubscribed so it stops calling into this presentation.
                    _model.OnDataChanged -= ShowData;
                }
                _model = model;
                if (_model != null)
                {
                    _model.OnDataChanged += ShowData;
                }
            }
        }

        public virtual void SetClickCallback(EB.Action<GameObject> portraitClickHandler)
        {
            if (_inputHandler != null)
            {
                _inputHandler.SetOnClickEvent(portraitClickHandler);
                // A null handler hides the input object, so the portrait cannot be clicked.
                _inputHandler.gameObject.SetActive(portraitClickHandler != null);
            }
        }

        public virtual void UpdateAnchors()
        {
            if (_inputHandlerRect != null)
            {
                _inputHandlerRect.UpdateAnchors();
            }
        }

        public virtual void EnableActiveUserHighlight(bool isEnabled, bool immediate)
        {
            if (_highlightTransition == null)
            {
                return;
            }

            // Transitions that are already playing are paused first so an earlier IN or OUT cannot
            // override the new one.
            List<global::UITransition.Transition> playingTransitions = _highlightTransition.GetPlayingTransitions();
            if (playingTransitions != null)
            {
                for (int i = 0; i < playingTransitions.Count; i++)
                {
                    playingTransitions[i].Pause();
                }
            }

            global::UITransition.Transition fadeTransition = _highlightTransition.GetTransition(isEnabled ? "IN" : "OUT");
            if (fadeTransition != null)
            {
                if (immediate)
                {
                    // This moves straight to the final state, and one panel update then shows it.
                    fadeTransition.JumpToEnd(false, false);
                    if (_panel != null)
                    {
                        // This is set here so that if the panel was asleep, it will be immediately updated
                        _panel.singleFrameUpdate = true;
                    }
                }
                else
                {
                    fadeTransition.Play();

                    //the color on the label was changed, but if the panel is asleep then wake the panel in order to update the highlight
                    EB.Coroutines.Run(this, UpdatePanelWhileAnimating());
                }
            }
        }

        /// <summary>
        /// Sets the UI elements
        /// </summary>
        protected virtual void ShowData()
        {
        }

        protected virtual void OnDestroy()
        {
            // Unsubscribes so the model does not keep calling ShowData on a destroyed object.
            AssignModel(null);
        }

        protected virtual void Start()
        {
            EB.Coroutines.Run(this, Initialize());
        }

        protected virtual IEnumerator Initialize()
        {
            CacheReferences();

            if (_highlightTransition != null)
            {
                // The highlight starts in its faded-out state.
                _highlightTransition.Out.JumpToEnd();
            }

            // Subclass setup runs only after references are cached and the highlight is reset.
            yield return EB.Coroutines.Run(this, DoCustomInitialization());
        }

        protected virtual IEnumerator DoCustomInitialization()
        {
            yield break;
        }

        /// <summary>
        /// Caches references to UI components.
        /// </summary>
        protected virtual void CacheReferences()
        {
            _highlightTransition = EB.Util.FindComponent<UITransition>(gameObject, "Highlight");
            _inputHandler = EB.Util.FindComponent<BasicInputHandler>(gameObject, "InputHandler");
            _inputHandlerRect = EB.Util.FindComponent<UIRect>(gameObject, "InputHandler");
            _panel = EB.Util.FindComponentUpwards<UIPanel>(gameObject);
        }

        protected virtual IEnumerator UpdatePanelWhileAnimating()
        {
            // The loop ends once the transition stops, or when either reference is null.
            while (_highlightTransition != null && _panel != null && _highlightTransition.IsPlaying)
            {
                // This is set here instead of just one time after starting the transition because geometry changes,
                // highlight border changes, label color changes, etc may happen for more than just one frame.
                _panel.singleFrameUpdate = true;
                yield return null;
            }
        }
    }
}
