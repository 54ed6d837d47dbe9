/*
 * Builds each manager once in a fixed order and drives them through Initialize, Connect,
 * Disconnect and Dispose; _subSystems keeps that order, forward for setup and backward for
 * teardown. Managers without a property, such as Tuning, RaidManager and both QuestsManager types,
 * still take part through the list. Request passes each call straight to GameServer.Server within
 * the same call.
 */
using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The game's client: it holds the managers and is the one place that talks to the game's
    /// server. Login connects first; the other managers connect once it has.
    /// </summary>
    public class Hub
    {
        public static Hub Instance { get; private set; }

        public LoginManager LoginManager { get; private set; }

        public ResourcesManager ResourcesManager { get; private set; }

        public LevelRewardsManager LevelRewardsManager { get; private set; }

        public ODRManager ODRManager { get; private set; }

        public GooglePlayGamesManager GooglePlayGamesManager { get; private set; }

        public InvitesManager InvitesManager { get; private set; }

        public BenchmarkManager BenchmarkManager { get; private set; }

        public EB.Base.BaseManager BaseManager { get; private set; }

        public AutoRefreshingController AutoRefreshingController { get; private set; }

        public UserProfileManager UserProfileManager { get; private set; }

        public LoginRewards2Manager LoginRewards2Manager { get; private set; }

        public RedeemerManager RedeemerManager { get; private set; }

        public GachaManager GachaManager { get; private set; }

        public OffersManager OffersManager { get; private set; }

        public EventsManager EventsManager { get; private set; }

        public GameStoreManager GameStoreManager { get; private set; }

        private readonly List<SubSystem> _subSystems = new List<SubSystem>();

        public Hub(Config config)
        {
            // Set before any manager is built or initialized, so those steps can already reach
            // this hub through Instance.
            Instance = this;
            LoginManager = Add(new LoginManager());
            Add(new Tuning());
            ResourcesManager = Add(new ResourcesManager());
            LevelRewardsManager = Add(new LevelRewardsManager());
            ODRManager = Add(new ODRManager());
            GooglePlayGamesManager = Add(new GooglePlayGamesManager());
            InvitesManager = Add(new InvitesManager());
            BenchmarkManager = Add(new BenchmarkManager());
            Add(new LevelLockManager());
            LoginRewards2Manager = Add(new LoginRewards2Manager());
            RedeemerManager = Add(new RedeemerManager());
            GachaManager = Add(new GachaManager());
            OffersManager = Add(new OffersManager());
            EventsManager = Add(new EventsManager());
            GameStoreManager = Add(new GameStoreManager());
            // Not a SubSystem, so it stays out of the list and gets none of the life-cycle calls.
            AutoRefreshingController = new AutoRefreshingController();
            Add(new Legacy.QuestsManager());
            BaseManager = Add(new EB.Base.BaseManager());
            Add(new RaidManager());
            Add(new Quests.QuestsManager());
            UserProfileManager = Add(new UserProfileManager());
            // Runs after every manager is added, so all properties above are already set while any
            // one initializes.
            foreach (var subSystem in _subSystems)
            {
                subSystem.Initialize(config);
            }
        }

        /// <summary>
        /// Returns its argument with its own type, so the manager is listed and stored in one
        /// expression.
        /// </summary>
        private T Add<T>(T subSystem) where T : SubSystem
        {
            _subSystems.Add(subSystem);
            return subSystem;
        }

        public void Connect()
        {
            // Only login connects here; the other managers wait for OnLoggedIn.
            LoginManager.Connect();
        }

        /// <summary>
        /// Called by the login manager once the user is logged in.
        /// </summary>
        public void OnLoggedIn()
        {
            foreach (var subSystem in _subSystems)
            {
                // Skipped because it was already connected by Connect.
                if (subSystem != LoginManager)
                {
                    subSystem.Connect();
                }
            }
        }

        /// <summary>
        /// Called by the login manager once another account of the same login plays: the other
        /// managers disconnect from the last one's data, then connect again for the new one.
        /// </summary>
        public void OnUserSwitched()
        {
            for (int i = _subSystems.Count - 1; i >= 0; i--)
            {
                if (_subSystems[i] != LoginManager)
                {
                    // Login stays connected; the others get false, not a logout.
                    _subSystems[i].Disconnect(false);
                }
            }
            OnLoggedIn();
        }

        public void Disconnect(bool isLogout)
        {
            // Reverse of add order, so login, added first, disconnects last.
            for (int i = _subSystems.Count - 1; i >= 0; i--)
            {
                _subSystems[i].Disconnect(isLogout);
            }
        }

        public void Dispose()
        {
            Disconnect(false);
            foreach (var subSystem in _subSystems)
            {
                subSystem.Dispose();
            }
            // Cleared only if no newer hub has replaced it, so disposing an old hub leaves the new
            // one reachable.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Sends one call to the game's server; the callback gets an error (null on success) and
        /// the answer.
        /// </summary>
        public void Request(string name, Hashtable args, EB.Action<string, object> callback)
        {
            object answer;
            try
            {
                // Handled synchronously: the callback runs before Request returns.
                answer = GameServer.Server.Handle(name, args);
            }
            catch (GameServer.ServerException e)
            {
                // Only ServerException becomes an error string; any other exception escapes
                // Request without a callback.
                callback(e.Message, null);
                return;
            }
            // Outside the try, so a ServerException thrown by the callback itself is not caught
            // and answered with a second callback.
            callback(null, answer);
        }
    }
}
