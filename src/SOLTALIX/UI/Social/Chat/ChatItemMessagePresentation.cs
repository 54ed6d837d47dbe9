using UnityEngine;

namespace SOLTALIX.UI.Social.Chat
{
    /// <summary>
    /// UI Presentation for common chat items used for chat messages in clans, rooms, nearby, and tell
    /// </summary>
    public class ChatItemMessagePresentation : MonoBehaviour
    {
        /// <summary>
        /// The model used to generate UI data using <see cref="ChatItemModel"/>
        /// </summary>
        public ChatItemModel Model = null;
        protected UILabel _nameLabel = null;
        protected UILabel _tagLabel = null;
        protected UILabel _dateLabel = null;
        protected UILabel _messageLabel = null;
        protected UILabel _icon = null;
        /// <summary>
        /// The align ui elements used for aligning date, tag, and name
        /// </summary>
        protected AlignUIElements _align = null;
        /// <summary>
        /// The widget used to attach to the align ui elements to allow the element to align correctly.
        /// </summary>
        protected UIWidget _alignWidget = null;
        /// <summary>
        /// Assigns the ui data to the UI elements
        /// </summary>
        public virtual void RefreshVisuals()
        {
            // Without a model only an error is logged and the labels keep whatever they showed
            // before.
            if (Model == null)
            {
                EB.Debug.LogError("{0} requires Model", new object[] { GetType().Name });
            }
            else
            {
                // Every Update step dereferences Model, so they run only inside this non-null
                // branch.
                UpdateName();
                UpdateTag();
                UpdateDate();
                UpdateIcon();
                UpdateMessage();
                // Runs last so the header alignment and anchors are computed from the final text
                // and label visibility.
                CompleteUpdates();
            }
        }

        protected virtual void UpdateName()
        {
            SetLabelContents(_nameLabel, Model.GetUserName());
        }

        protected virtual void UpdateTag()
        {
            SetLabelContents(_tagLabel, Model.GetAllianceTag());
        }

        protected virtual void UpdateDate()
        {
            SetLabelContents(_dateLabel, Model.GetLocalizedElapsedTimeInLargestUnits(true, true));
        }

        protected virtual void UpdateMessage()
        {
            if (_messageLabel != null)
            {
                // Only activity feed messages get encoding enabled; ordinary chat text is shown
                // without markup processing.
                _messageLabel.supportEncoding = Model != null && Model.IsActivityFeed();
                SetLabelContents(_messageLabel, Model.GetMessage());
            }
        }

        protected virtual void UpdateIcon()
        {
            string icon = Model.GetIcon();
            SetLabelContents(_icon, icon);
        }

        /// <summary>
        /// The header is repositioned first, then the align widget and date label re-anchor against
        /// that new layout.
        /// </summary>
        protected virtual void CompleteUpdates()
        {
            if (_align != null)
            {
                _align.Reposition();
            }
            if (_alignWidget != null)
            {
                _alignWidget.ResetAndUpdateAnchors();
            }
            if (_dateLabel != null)
            {
                _dateLabel.ResetAndUpdateAnchors();
            }
        }

        /// <summary>
        /// Sets the label contents or disables it
        /// </summary>
        protected virtual void SetLabelContents(UILabel target, string txt)
        {
            if (target != null)
            {
                target.text = txt;
                // An empty or null string hides the label, so a missing name, tag or icon takes no
                // visible space.
                target.cachedGameObject.SetActive(!string.IsNullOrEmpty(txt));
                target.MarkAsChanged();
                target.UpdateAnchors();
            }
        }

        /// <summary>
        /// References are cached in Start, so RefreshVisuals called before Start finds null labels
        /// and changes nothing.
        /// </summary>
        protected virtual void Start()
        {
            CacheReferences();
        }

        protected virtual void CacheReferences()
        {
            _nameLabel = EB.Util.FindComponent<UILabel>(gameObject, "Name");
            _tagLabel = EB.Util.FindComponent<UILabel>(gameObject, "Tag");
            _dateLabel = EB.Util.FindComponent<UILabel>(gameObject, "Date");
            _messageLabel = EB.Util.FindComponent<UILabel>(gameObject, "Message");
            _icon = EB.Util.FindComponent<UILabel>(gameObject, "Icon");
            // The align components are looked up on the "Header" child, not on this object.
            GameObject headerObject = EB.Util.GetObjectExactMatch(gameObject, "Header");
            _align = EB.Util.FindComponent<AlignUIElements>(headerObject);
            _alignWidget = EB.Util.FindComponent<UIWidget>(headerObject);
        }
    }

}
