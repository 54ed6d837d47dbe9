using EB.Sparx;

namespace SOLTALIX.UI.Social.Chat
{
    /// <summary>
    /// Model of a chat state: the state can be entered while the chat is switched on, and its badge
    /// counts the channel updates heard while listening. Split messages carry their part number and
    /// part count in the attributes named by ChatBaseConfig.
    /// </summary>
    public class ChatModelBase : SocialStateModelBase, ChatListener
    {
        public class ChatModelBaseConfig
        {
            public string MessageCurrentSplitTag = "split";
            public string MessageLastSplitTag = "splits";
        }

        public static ChatModelBaseConfig ChatBaseConfig = new ChatModelBaseConfig();

        protected bool _chatEnabled;
        protected BadgeState _badgeState = new BadgeState();

        public override bool SupportsBadges
        {
            get { return true; }
        }

        public override bool IsStateAccessible()
        {
            return _chatEnabled;
        }

        public override BadgeState GetBadgeState()
        {
            return _badgeState;
        }

        public override void BeginListeningToSparxManagers()
        {
            DefaultChatListener.Instance.Register(this);
        }

        public override void StopListeningToSparxManagers()
        {
            DefaultChatListener.Instance.Unregister(this);
        }

        public void OnChatEnabled(bool enable)
        {
            _chatEnabled = enable;
        }

        public void OnConnected() {}
        public void OnDisconnected(string error) {}
        public void OnJoin(string channel) {}
        public void OnLeave(string channel) {}

        public void OnUpdated(string channel)
        {
            _badgeState.Count++;
            FuseUtil.SafeInvoke(BadgeStateUpdated, _badgeState);
        }
    }
}
