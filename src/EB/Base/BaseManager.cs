using EB.Sparx;

namespace EB.Base
{
    /// <summary>
    /// The players' bases. Once the user is logged in, its user sub-manager fetches the user's
    /// base (the server's "userBase" section) and tells the listeners when the base is created
    /// (the user had none) or replaced by another one.
    /// </summary>
    public class BaseManager : SubSystem
    {
        public EB.Missions.IBuilderFactory missionsBuilderFactory;

        public event EB.Action<Id, string> OnBaseCreated;
        public event EB.Action<Id, string> OnBaseReplaced;

        public UserBase user { get; private set; }

        public override void Connect()
        {
            user = new UserBase(this);
            State = SubSystemState.Connected;
        }

        public override void Disconnect(bool isLogout)
        {
            user = null;
            base.Disconnect(isLogout);
        }

        private void RaiseBaseChanged(EB.Action<Id, string> handler, Legacy.ActiveQuest base_)
        {
            if (handler != null)
            {
                handler(Hub.Instance.LoginManager.LocalUserId, base_.qid);
            }
        }

        /// <summary>
        /// The logged-in user's base.
        /// </summary>
        public class UserBase
        {
            private readonly BaseManager _manager;
            private bool _fetched;
            private Legacy.ActiveQuest _base;

            public UserBase(BaseManager manager)
            {
                _manager = manager;
            }

            /// <summary>
            /// The callback gets an error, or the base (null when the user has none).
            /// </summary>
            public void GetBase(EB.Action<string, Legacy.ActiveQuest> callback)
            {
                Hub.Instance.Request("userBase", null, (error, data) =>
                {
                    if (error != null)
                    {
                        callback(error, null);
                        return;
                    }

                    var table = Dot.Object("base", data, null);
                    var previous = _base;
                    var hadFetched = _fetched;
                    _base = table != null ? new Legacy.ActiveQuest(table) : null;
                    _fetched = true;
                    if (hadFetched && _base != null && previous == null)
                    {
                        _manager.RaiseBaseChanged(_manager.OnBaseCreated, _base);
                    }
                    else if (_base != null && previous != null && _base.qid != previous.qid)
                    {
                        _manager.RaiseBaseChanged(_manager.OnBaseReplaced, _base);
                    }
                    callback(null, _base);
                });
            }
        }
    }
}
