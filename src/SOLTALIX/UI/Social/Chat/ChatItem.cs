/*
 * Chat message row that loads a portrait prefab and a message prefab into two shared-component
 * containers, then shows the data of an assigned ChatItemModel. Start runs Initialize as a
 * coroutine, which fills the containers, waits for presentation, finds the BG widgets and the two
 * presentations, then sets _isReady, shows the data and fires onReadyCallback once. A model can be
 * assigned before or after readiness; its OnDataChanged event drives RefreshVisuals. ShowData
 * hides the row until it is ready and has a model, and UpdateAlignment anchors portrait and
 * message to opposite edges of a reference widget by sender and reading direction.
 */
using EB.Sparx;
using SOLTALIX.UI.Anchors;
using System;
using System.Collections;
using UnityEngine;

namespace SOLTALIX.UI.Social.Chat
{
    public class ChatItem : MonoBehaviour, UIDependency
    {
        /// <summary>
        /// Records which side the portrait has been laid out on; Unaligned matches neither
        /// early-return check in UpdateAlignment, so an item in that state is always re-anchored.
        /// </summary>
        protected enum AlignmentState
        {
            Unaligned,
            PortraitFirst,
            MessageFirst
        }

        public class ChatItemConfig
        {
            public string PortraitPrefabPath = "UI/Fuse/Socials/SocialHub/WindowStates/Chat/ChatItemPortrait";
            public string MessagePrefabPath = "UI/Fuse/Socials/SocialHub/WindowStates/Chat/ChatItemMessage";
        }

        /// <summary>
        /// Static and shared by every ChatItem, so changing a path affects only items whose
        /// Initialize runs afterwards.
        /// </summary>
        public static ChatItemConfig Config = new ChatItemConfig();

        protected AlignmentState _alignmentState;

        protected SharedComponentInstance _portraitContainerSCI;
        protected SharedComponentInstance _messageContainerSCI;
        protected ChatItemMessagePresentation _chatItemMessagePresentation;
        protected ChatItemPortraitPresentation _chatItemPortraitPresentation;
        protected UIPanel _panel;
        protected UIWidget _rootWidget;

        protected ChatItemModel _model;
        protected UIWidget _portraitWidgetContainer;
        protected UIWidget _messageWidgetContainer;

        protected bool _isReady;
        protected EB.Action _onReadyCallback;
        protected EB.Action _onDeactivateCallback;

        public virtual void RefreshVisuals()
        {
            ShowData();
        }

        /// <summary>
        /// Does nothing until Initialize has found the portrait presentation, so a highlight
        /// requested earlier is not stored.
        /// </summary>
        public virtual void EnableActiveUserHighlight(bool isEnabled, bool immediate = false)
        {
            if (_chatItemPortraitPresentation != null)
            {
                _chatItemPortraitPresentation.EnableActiveUserHighlight(isEnabled, immediate);
            }
        }

        public virtual ChatItemModel GetModel()
        {
            return _model;
        }
        
        /// <summary>
        /// Runs as a coroutine so a callback given before initialization is applied once the
        /// portrait presentation exists.
        /// </summary>
        public virtual void SetPortraitClickCallback(EB.Action<GameObject> callback)
        {
            EB.Coroutines.Run(this, DoSetPortraitClickHandler(callback));
        }

        /// <summary>
        /// Subscription changes only when the model reference changes, but the model is always
        /// pushed to both presentations. That is why Initialize calls AssignModel(_model) again
        /// once the presentations are found.
        /// </summary>
        public virtual void AssignModel(ChatItemModel model)
        {
            if (_model != model)
            {
                if (_model != null)
                {
                    _model.OnDataChanged -= HandleDataChanged;
                }

                _model = model;

                if (_model != null)
                {
                    _model.OnDataChanged += HandleDataChanged;
                }
            }

            if (_chatItemMessagePresentation != null)
            {
                _chatItemMessagePresentation.Model = model;
            }

            if (_chatItemPortraitPresentation != null)
            {
                _chatItemPortraitPresentation.AssignModel(model);
            }
        }

        protected virtual void HandleDataChanged()
        {
            RefreshVisuals();
        }

        public bool IsReady()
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
        /// Polls once per frame until the portrait presentation is found, then sets the callback
        /// and ends; if it is never found, the coroutine keeps yielding.
        /// </summary>
        protected virtual IEnumerator DoSetPortraitClickHandler(EB.Action<GameObject> callback)
        {
            bool set = false;
            while (!set)
            {
                if (_chatItemPortraitPresentation != null)
                {
                    _chatItemPortraitPresentation.SetClickCallback(callback);
                    set = true;
                }
                else
                {
                    yield return null;
                }
            }
        }

        //data-driven visuals
        protected virtual void ShowData()
        {
            // Before readiness or without a model, the root widget stops rendering instead of
            // showing stale or empty content.
            if (!_isReady || _model == null)
            {
                SetVisualsEnabled(false);

                if (_panel != null)
                {
                    _panel.singleFrameUpdate = true;
                }

                return;
            }

            EB.Sparx.ChatItem chatItemData = _model.GetSourceData();
            // A model whose source data is null hides the row, but alignment and the message
            // refresh still run.
            SetVisualsEnabled(chatItemData != null);

            UpdateAlignment(chatItemData);

            if (_chatItemMessagePresentation != null)
            {
                _chatItemMessagePresentation.RefreshVisuals();
            }

            if (_panel != null)
            {
                _panel.singleFrameUpdate = true;
            }
        }

        protected virtual void SetVisualsEnabled(bool isEnabled)
        {
            if (_rootWidget != null)
            {
                _rootWidget.isRendering = isEnabled;
            }
        }

        /// <summary>
        /// Sender and reading direction choose the order. In a left-to-right language a message
        /// from another user sets isAlignmentSwapped true, so the portrait comes first. A message
        /// from the local user puts the message first. Right-to-left languages invert both cases.
        /// </summary>
        protected virtual void UpdateAlignment(EB.Sparx.ChatItem chatItemData)
        {
            bool isAlignmentSwapped = false;
            if (_model != null)
            {
                isAlignmentSwapped = !_model.IsFromLocalUser(chatItemData);
            }

            // Skips re-anchoring when _alignmentState already records the layout for this sender
            // case.
            if (isAlignmentSwapped && _alignmentState == AlignmentState.PortraitFirst)
            {
                return;
            }

            if (!isAlignmentSwapped && _alignmentState == AlignmentState.MessageFirst)
            {
                return;
            }

            bool isRightToLeft = EB.Localizer.CurrentLanguageIsRightToLeft();
            bool isPortraitFirst = ( isRightToLeft ) ? !isAlignmentSwapped : isAlignmentSwapped;

            UIWidget firstWidget = ( isPortraitFirst ) ? _portraitWidgetContainer : _messageWidgetContainer;
            UIWidget secondWidget = ( isPortraitFirst ) ? _messageWidgetContainer : _portraitWidgetContainer;
            ReferenceAnchor referenceAnchor = null;

            if ( firstWidget != null )
            {
                referenceAnchor = firstWidget.GetComponent<ReferenceAnchor>();
            }

            // Falls back to the second widget's ReferenceAnchor when the first widget is null or
            // has none; the anchor's ID selects the shared reference widget from
            // ReferenceAnchorDB.
            if ( referenceAnchor == null )
            {
                referenceAnchor = secondWidget.GetComponent<ReferenceAnchor>();
            }

            UIWidget referenceWidget = ReferenceAnchorDB.Get( referenceAnchor.ID );

            // The first widget is pinned by its left edge to the reference's left edge, and its
            // right anchor is cleared. Its width is saved and restored around UpdateAnchors so it
            // keeps its size.
            int firstWidth = firstWidget.width;
            firstWidget.leftAnchor.target = referenceWidget.cachedTransform;
            firstWidget.leftAnchor.rect = referenceWidget;
            firstWidget.leftAnchor.relative = 0.0f;
            firstWidget.leftAnchor.absolute = 0;
            firstWidget.rightAnchor.target = null;
            firstWidget.rightAnchor.rect = null;
            firstWidget.UpdateAnchors();
            firstWidget.width = firstWidth;

            // The second widget mirrors this: its right edge is pinned to the reference's right
            // edge (relative 1), its left anchor is cleared, and its width is restored.
            int secondWidth = secondWidget.width;
            secondWidget.leftAnchor.target = null;
            secondWidget.leftAnchor.rect = null;
            secondWidget.rightAnchor.target = referenceWidget.cachedTransform;
            secondWidget.rightAnchor.rect = referenceWidget;
            secondWidget.rightAnchor.relative = 1.0f;
            secondWidget.rightAnchor.absolute = 0;
            secondWidget.UpdateAnchors();
            secondWidget.width = secondWidth;

            firstWidget.ResetAndUpdateAnchors();
            secondWidget.ResetAndUpdateAnchors();

            // The portrait presentation re-anchors its own content after its container has moved.
            _chatItemPortraitPresentation.UpdateAnchors();
        }

        protected virtual void Start()
        {
            EB.Coroutines.Run(this, Initialize());
        }

        protected virtual void OnDestroy()
        {
            // Clearing the model unsubscribes HandleDataChanged, so the model keeps no reference
            // back to this destroyed component.
            AssignModel(null); //safely garbage collect
        }

        protected virtual IEnumerator Initialize()
        {
            GameObject portraitContainer = EB.Util.GetObjectExactMatch(this.gameObject, "PortraitContainer");
            GameObject messageContainer = EB.Util.GetObjectExactMatch(this.gameObject, "MessageContainer");

            // A missing prefab is only logged; the null prefab is still assigned to its container.
            GameObject portraitPrefab = Assets.Load<GameObject>(Config.PortraitPrefabPath);
            GameObject messagePrefab = Assets.Load<GameObject>(Config.MessagePrefabPath);

            _panel = EB.Util.FindComponentUpwards<UIPanel>(this.gameObject);
            _rootWidget = EB.Util.FindComponent<UIWidget>(this.gameObject);

            if (portraitPrefab == null) EB.Debug.LogError("portraitPrefab not found!");
            if (messagePrefab == null) EB.Debug.LogError("messagePrefab not found!");

            //assign prefabs to containers to start the instantiation process
            _portraitContainerSCI = EB.Util.FindComponent<SharedComponentInstance>(portraitContainer);
            _messageContainerSCI = EB.Util.FindComponent<SharedComponentInstance>(messageContainer);

            if (_portraitContainerSCI != null)
            {
                _portraitContainerSCI.prefab = portraitPrefab;
                _portraitContainerSCI.gameObject.SetActive(true); //toggling active/inactive rapidly can force an RSC creation, just ensure that it's active for perf. purposes
            }

            if (_messageContainerSCI != null)
            {
                _messageContainerSCI.prefab = messagePrefab;
                _messageContainerSCI.gameObject.SetActive(true); //see above
            }

            // The presentation wait lets the containers instantiate their prefabs; the BG widgets
            // and presentations searched for below live inside that instantiated content.
            yield return EB.Coroutines.Run(this, EB.UIUtils.WaitForPresentation(this));

            if (_portraitContainerSCI != null)
            {
                _portraitWidgetContainer = EB.Util.FindComponent<UIWidget>(_portraitContainerSCI.gameObject, "BG");
                if (_portraitWidgetContainer == null) EB.Debug.LogError("_portraitWidgetContainer missing");

                _chatItemPortraitPresentation = EB.Util.FindComponent<ChatItemPortraitPresentation>(_portraitContainerSCI.gameObject);
                if (_chatItemPortraitPresentation == null) EB.Debug.LogError("ChatItemPortraitPresentation missing");
            }
            else
            {
                EB.Debug.LogError("_portraitContainerSCI missing");
            }

            if (_messageContainerSCI != null)
            {
                _messageWidgetContainer = EB.Util.FindComponent<UIWidget>(_messageContainerSCI.gameObject, "BG");
                if (_messageWidgetContainer == null) EB.Debug.LogError("_messageWidgetContainer missing");

                _chatItemMessagePresentation = EB.Util.FindComponent<ChatItemMessagePresentation>(_messageContainerSCI.gameObject);
                if (_chatItemMessagePresentation == null) EB.Debug.LogError("ChatItemMessagePresentation missing");
            }
            else
            {
                EB.Debug.LogError("_messageContainerSCI missing");
            }

            AssignModel(_model);

            // Readiness is deferred one more frame after the model is pushed to the presentations.
            yield return null;

            // The guard makes ready handling happen once, so ShowData and onReadyCallback run a
            // single time per item.
            if (!_isReady)
            {
                _isReady = true;

                ShowData();

                FuseUtil.SafeInvoke(_onReadyCallback);
            }
        }
    }
}
