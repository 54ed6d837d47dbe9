/*
 * Wraps the legacy quest manager as a subsystem and caches ActiveQuest wrappers for the user's
 * base and for PvE, AvE and AvA quests. Initialize sets the static Instance, creates the lists,
 * and subscribes to legacy sync and AvX events. Connect hooks the base change events and fetches
 * the user base, and it enters the Connected state only if that fetch succeeds. Each legacy sync
 * updates the cached wrappers, reusing existing ActiveQuest objects when the quest's identity is
 * unchanged. AvX events are matched to a cached wrapper before onAvxEvent fires. Disconnect clears
 * the cached state and unhooks the base events, and Dispose removes the legacy subscriptions.
 */
namespace Quests
{
    using EB.Sparx;
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;

    public class QuestsManager : EB.Sparx.SubSystem
    {
        /// <summary>
        /// Raised only after the legacy event has been matched to a cached quest; the player
        /// argument is null when the user info is not a Player.
        /// </summary>
        public EB.Action<AvxEvent, ActiveQuest, Player> onAvxEvent;
        /// <summary>
        /// Raised when the local user's base is created or replaced; isUserBaseOutOfDate is already
        /// true at that point.
        /// </summary>
        public EB.Action onUserBaseChanged;

        /// <summary>
        /// Defend quests have no public property and are handed out only through the
        /// GetAvaDefendQuests callback.
        /// </summary>
        private List<ActiveQuest> avaDefendQuests;

        public QuestsManager()
        {
        }

        #region Lifetime

        // EB.Sparx.SubSystem

        public override void Initialize(EB.Sparx.Config config)
        {
            // Sets the static handle used by other code to reach this manager.
            Instance = this;
            EB.Sparx.Hub.Instance.BaseManager.missionsBuilderFactory = Builder.Factory;

            // Stays true until a RefreshUserBase call succeeds.
            isUserBaseOutOfDate = true;
            // The lists must exist before the sync handler is attached, because SyncQuests clears
            // and fills them and Disconnect clears them.
            aveQuests = new List<ActiveQuest>();
            avaPlacementQuests = new List<ActiveQuest>();
            avaAttackQuests = new List<ActiveQuest>();
            avaDefendQuests = new List<ActiveQuest>();

            // These subscriptions are paired with the removals in Dispose.
            legacyQuestsManager.onQuestsSync += SyncQuests;
            legacyQuestsManager.onAvxEvent += LegacyAvxEventCallback;
        }

        public override void Dispose()
        {
            legacyQuestsManager.onQuestsSync -= SyncQuests;
            legacyQuestsManager.onAvxEvent -= LegacyAvxEventCallback;
            base.Dispose();
        }

        public override void Connect()
        {
            // Hooked on each Connect and unhooked in Disconnect, so handlers do not stack as long
            // as each Connect is followed by a Disconnect.
            baseManager.OnBaseCreated += OnBaseChanged;
            baseManager.OnBaseReplaced += OnBaseChanged;

            // If the fetch fails, the callback returns early and State is never set to Connected.
            RefreshUserBase((string error, ActiveQuest userBase) =>
            {
                // Fail safe
                if (string.IsNullOrEmpty(error) == false)
                {
                    EB.Debug.LogError("Could not fetch the user's base from the server: {0}", error);
                    return;
                }

                // Preload user base theme assets
                var themeId = this.userBase.data.theme.ToLower() + "_base";
                // themeId uses this.userBase, which RefreshUserBase assigns before it invokes this
                // callback; for example, theme "Forest" gives "forest_base" and the asset name
                // "library_forest_base".
                var baseAssetDirectory = Presentation.GameboardManager.GetBasePathForType(Presentation.GameboardManager.QuestboardPrefabType.Theme, themeId);
                var baseAssetName = "library_" + themeId;
                TFormPreloadAssetManager.Instance.AddPreloadAsset(baseAssetDirectory + baseAssetName, TFormAssetManager.eASSET_TYPE.Defined);

                // Go to connected state
                State = SubSystemState.Connected;
            });
        }

        public override void Disconnect(bool isLogout)
        {
            baseManager.OnBaseCreated -= OnBaseChanged;
            baseManager.OnBaseReplaced -= OnBaseChanged;

            // Marking the base out of date here makes the next Connect fetch it again.
            userBase = null;
            isUserBaseOutOfDate = true;

            // PvE Quests
            pveQuest = null;
            pveExpiredQuest = null;

            // AvE Quests
            aveQuests.Clear();

            // AvA Quests
            avaPlacementQuests.Clear();
            avaAttackQuests.Clear();
            avaDefendQuests.Clear();

            // Go to disconnected state
            State = SubSystemState.NotConnected;
        }

        public void Refresh(EB.Action<bool> callback)
        {
            // Delegates to the shared auto-refresh controller under the "QuestManager" key and
            // passes on only its success flag.
            Hub.Instance.AutoRefreshingController.Refresh(legacyQuestsManager, "QuestManager", success =>
            {
                callback(success);
            });
        }

        #endregion

        public static QuestsManager Instance { get; private set; }

        public bool isUserBaseOutOfDate { get; private set; }

        private void OnBaseChanged(Id baseOwner, string baseInstanceId)
        {
            // Only the local user's base marks the cache stale; changes to other players' bases
            // are ignored.
            if (baseOwner == Hub.Instance.LoginManager.LocalUserId)
            {
                this.isUserBaseOutOfDate = true;
                FuseUtil.SafeInvoke(onUserBaseChanged);
            }
        }

        /// <summary>
        /// The callback gets (error, null) on any failure and (null, base) on success; userBase and
        /// isUserBaseOutOfDate change only on success.
        /// </summary>
        public void RefreshUserBase(EB.Action<string, ActiveQuest> callback)
        {
            // Read once into a local so the null check and the later call use the same instance.
            var baseManager = this.baseManager;
            if (baseManager == null)
            {
                callback("Base manager does not exist!", null);
                return;
            }

            var userSubManager = baseManager.user;
            if (userSubManager == null)
            {
                callback("No user base submanager!", null);
                return;
            }
            
            userSubManager.GetBase((error, base_) =>
            {
                if (string.IsNullOrEmpty(error) == false)
                {
                    callback(error, null);
                    return;
                }

                if (base_ == null)
                {
                    callback("User has no active base!", null);
                    return;
                }

                // Creates a new wrapper on every fetch, replacing the previous userBase object.
                this.userBase = new ActiveQuest(base_);
                this.isUserBaseOutOfDate = false;
                callback(null, this.userBase);
            });
        }

        public void GetQuestsProgression(EB.Action<string> callback)
        {
            // Only the error is forwarded; the database argument is dropped.
            legacyQuestsManager.GetQuestsProgression((error, db) =>
            {
                callback(error);
            });
        }

        public void GetQuestDetails(Layout layout, EB.Action<string, Summary, Map> callback)
        {
            // Category and id are checked first, then the type, so a layout built with
            // TYPE_USER_BASE fails at the second check.
            if (layout == null || string.IsNullOrEmpty(layout.category) || string.IsNullOrEmpty(layout.id))
            {
                callback("Invalid layout", null, null);
                return;
            }

            if (layout.type != Layout.TYPE_QUEST)
            {
                callback("Unsupported layout type", null, null);
                return;
            }

            legacyQuestsManager.GetQuestDetails(layout.category, layout.id, (error, db) =>
            {
                if (string.IsNullOrEmpty(error) == false)
                {
                    callback(error, null, null);
                    return;
                }

                // Summary and map are read from the database returned by this call.
                var summary = db.GetQuestSummary(layout.category, layout.id);
                var map = db.GetQuestMap(layout.category, layout.id);
                callback(null, summary, map);
            });
        }

        /// <summary>
        /// Convenience overload that forwards the summary's layout.
        /// </summary>
        public void GetQuestDetails(Summary summary, EB.Action<string, Summary, Map> callback)
        {
            if (summary == null || summary.layout == null)
            {
                callback("Invalid parameters", null, null);
                return;
            }

            GetQuestDetails(summary.layout, callback);
        }

        #region PvE

        public ActiveQuest userBase { get; private set; }

        /// <summary>
        /// Both are reassigned by SyncQuests: pveQuest from the legacy active quests and
        /// pveExpiredQuest from the expired ones.
        /// </summary>
        public ActiveQuest pveQuest { get; private set; }
        public ActiveQuest pveExpiredQuest { get; private set; }

        /// <summary>
        /// pveQuest is set only by SyncQuests, so the success path expects a sync to have run
        /// before this callback; if pveQuest is still null, that is reported as an error.
        /// </summary>
        public void BeginPveQuest(Summary summary, List<string> team, EB.Action<string, ActiveQuest> callback)
        {
            legacyQuestsManager.BeginQuest(summary.category, summary.sid, team, true, (error, db) =>
            {
                if (string.IsNullOrEmpty(error) == false)
                {
                    callback(error, null);
                    return;
                }

                if (pveQuest == null)
                {
                    error = string.Format("Legacy QuestsManager.BeginQuest() succeeded but pveQuest is not set! (qid = {0})", summary.sid);
                    EB.Debug.LogError(error);
                    callback(error, null);
                    return;
                }

                callback(null, pveQuest);
            });
        }

        #endregion

        #region Raid

        /// <summary>
        /// Not cached here; each read goes to RaidManager.
        /// </summary>
        public ActiveQuest raidQuest
        {
            get { return RaidManager.Instance.activeRaid; }
        }

        #endregion

        #region AvE

        public List<ActiveQuest> aveQuests { get; private set; }

        public void BeginAveQuest(Summary summary, int difficulty, List<EB.Sparx.RedeemerItem> expectedCost, EB.Action<string, List<ActiveQuest>> callback)
        {
            // Validate parameters
            if (difficulty < summary.minDifficulty || difficulty > summary.maxDifficulty)
            {
                EB.Debug.LogError("BeginAveQuest() failed to find set for quest {0}", summary.sid);
                callback("Invalid difficulty parameter", null);
                return;
            }

            // As with PvE, only SyncQuests fills aveQuests, so an empty list after a successful
            // call is reported as an error.
            legacyQuestsManager.BeginAveQuest(summary.sid, difficulty, expectedCost, (error, db) =>
            {
                if (string.IsNullOrEmpty(error) == false)
                {
                    callback(error, null);
                    return;
                }

                if (aveQuests.Count == 0)
                {
                    error = string.Format("Legacy QuestsManager.BeginAveQuest() succeeded but aveQuests is empty! (qid = {0})", summary.sid);
                    EB.Debug.LogError(error);
                    callback(error, null);
                    return;
                }

                // Passes the cached list itself, which later syncs may clear and refill.
                callback(null, aveQuests);
            });
        }

        #endregion

        #region AvA

        public List<ActiveQuest> avaPlacementQuests { get; private set; }
        public List<ActiveQuest> avaAttackQuests { get; private set; }

        public void ForceRefreshAvxQuests(EB.Action<string> callback)
        {
            // Only the error is forwarded; the cached lists change through the sync handler, not
            // through this callback.
            legacyQuestsManager.GetAvxActiveQuests(null, (error, questDB) =>
            {
                callback(error);
            });
        }

        public void GetAvaDefendQuests(Id opponent, EB.Action<string, List<ActiveQuest>> callback)
        {
            // The list delivered is the cached avaDefendQuests maintained by SyncQuests.
            legacyQuestsManager.DB.GetAvaDefendQuests((error, quests) =>
            {
                if (string.IsNullOrEmpty(error) == false)
                {
                    callback(error, null);
                    return;
                }

                callback(null, avaDefendQuests);
            });
        }

        #endregion

        #region Helpers

        /// <summary>
        /// These helpers read straight from the legacy DB without caching.
        /// </summary>
        public Summary GetQuestSummary(string category, string sid)
        {
            return legacyQuestsManager.DB.GetQuestSummary(category, sid);
        }

        public List<Set> GetAvailableSets()
        {
            return legacyQuestsManager.DB.AvailableSets;
        }

        public Set GetQuestSetOfQuest(Summary summary)
        {
            return legacyQuestsManager.DB.GetQuestSetOfQuest(summary.category, summary.sid);
        }

        public int GetQuestSetCount(string category)
        {
            return legacyQuestsManager.DB.GetQuestSetCount(category);
        }

        public Set GetQuestSetFromCategory(string category, int index = 0)
        {
            return legacyQuestsManager.DB.GetQuestSetFromCategory(category, index);
        }

        public string GetChestAssetFromRedeemer(string chestID)
        {
            return legacyQuestsManager.DB.GetChestAssetFromRedeemer(chestID);
        }

        #endregion

        #region Sync

        /// <summary>
        /// Runs on every legacy onQuestsSync, and each category is reconciled separately against
        /// its own cached wrappers.
        /// </summary>
        private void SyncQuests()
        {
            var questDB = legacyQuestsManager.DB;

            // PvE quests
            pveQuest = SyncPveQuest(questDB.ActiveQuests, pveQuest);
            pveExpiredQuest = SyncPveQuest(questDB.ExpiredQuests, pveExpiredQuest);

            // AvE quests
            aveQuests = SyncQuests(questDB.AveQuests, aveQuests);

            // AvA quests
            avaPlacementQuests = SyncQuests(questDB.AvaPlacementQuests, avaPlacementQuests);
            avaAttackQuests = SyncQuests(questDB.AvaAttackQuests, avaAttackQuests);
            avaDefendQuests = SyncQuests(questDB.AvaDefendQuests, avaDefendQuests);
        }

        /// <summary>
        /// Handles only the first non-alliance quest in dictionary order. It reuses cachedQuest
        /// when both qid and uniqueId match and otherwise builds a new wrapper. Later entries are
        /// never examined.
        /// </summary>
        private ActiveQuest SyncPveQuest(Dictionary<string, Legacy.ActiveQuest> quests, ActiveQuest cachedQuest)
        {
            foreach (var pair in quests)
            {
                var qid = pair.Key;
                var quest = pair.Value;
                
                // Ignore non-pve quests
                if (quest.isAllianceQuest)
                    continue;

                // Use existing active quest if possible
                // If an active quest, need to ensure they have the same quest id and unique id
                if (cachedQuest != null && cachedQuest.qid == qid && cachedQuest.uniqueId == quest.uniqueId)
                {
                    // Updating in place keeps references that callers already hold valid.
                    cachedQuest.UpdateLegacyQuest(quest);
                    return cachedQuest;
                }

                // Quest is either new (never existed) or different than the cached one
                return new ActiveQuest(quest, null);
            }
            
            // No pve quests were found
            return null;
        }

        /// <summary>
        /// Every path clears or mutates cachedQuests and returns that same instance, so references
        /// held elsewhere stay current.
        /// </summary>
        private List<ActiveQuest> SyncQuests(List<Legacy.ActiveQuest> quests, List<ActiveQuest> cachedQuests)
        {
            // If none, clear the list of active quests and return
            if (quests == null || quests.Count == 0)
            {
                cachedQuests.Clear();
                return cachedQuests;
            }

            // Try to use the existing active quests if possible
            // No need to check quest id here because quests are in a pre-computed order
            // If an active quest, need to ensure they have the same quest id and unique id
            var count = quests.Count;
            // Compares only the count and the first entry's sid and uniqueId. Example: three
            // cached and three incoming quests whose first entries match are all updated in place,
            // by index.
            if (cachedQuests.Count == count && cachedQuests[0].data.sid == quests[0].data.sid && cachedQuests[0].uniqueId == quests[0].uniqueId)
            {
                for (int i = 0; i != count; ++i)
                {
                    cachedQuests[i].UpdateLegacyQuest(quests[i]);
                }
                return cachedQuests;
            }

            // Not the same, so create a new list
            cachedQuests.Clear();

            foreach (var quest in quests)
            {
                // Each new wrapper is given the list it belongs to.
                cachedQuests.Add(new ActiveQuest(quest, cachedQuests));
            }

            return cachedQuests;
        }
        #endregion

        #region Avx event handling

        /// <summary>
        /// Routes a legacy AvX event to a cached wrapper chosen by category and phase, then matched
        /// on qid and uniqueId.
        /// </summary>
        private void LegacyAvxEventCallback(string qid, AvxEvent avxEvent, Legacy.QuestUserInfo userInfo, Legacy.ActiveQuest legacyQuest)
        {
            // Legacy system doesn't append a suffixId when quests begin pr end, so we must add it
            if (avxEvent == AvxEvent.QuestBegin || avxEvent == AvxEvent.QuestEnd)
            {
                // Example: a begin or end event for "q12" is looked up as "q12-0"; other events
                // use the qid as given.
                qid = qid + "-0";
            }

            // Determine category
            List<ActiveQuest> quests = null;
            // Categories are compared exactly; any other category, or an AvA quest in none of the
            // three phases, leaves quests null and logs an error.
            if (legacyQuest.category == "AvE")
            {
                quests = aveQuests;
            }
            else if (legacyQuest.category == "AvA")
            {
                // Phases are tested in this order, so a quest flagged for more than one phase goes
                // to the first match.
                if (legacyQuest.isPlacementPhase)
                {
                    quests = avaPlacementQuests;
                }
                else if (legacyQuest.isAttackPhase)
                {
                    quests = avaAttackQuests;
                }
                else if (legacyQuest.isDefendPhase)
                {
                    quests = avaDefendQuests;
                }
            }

            if (quests == null)
            {
                EB.Debug.LogError("Could not determine candidates for category {0}, qid {1}", legacyQuest.category, qid);
                return;
            }

            // Find quest
            ActiveQuest quest = null;
            foreach (var candidate in quests)
            {
                if (candidate.qid == qid && candidate.uniqueId == legacyQuest.uniqueId)
                {
                    quest = candidate;
                    break;
                }
            }

            if (quest == null)
            {
                EB.Debug.LogError("Could not find active quest for category {0}, qid {1}", legacyQuest.category, qid);
                return;
            }

            // Trigger event
            var player = userInfo as Player;
            // The event still fires when userInfo is not a Player; player is null in that case.
            FuseUtil.SafeInvoke(onAvxEvent, avxEvent, quest, player);
        }

        #endregion

        /// <summary>
        /// Resolved on every access, so it always reflects the current
        /// Legacy.QuestsManager.Instance.
        /// </summary>
        private Legacy.QuestsManager legacyQuestsManager
        {
            get { return Legacy.QuestsManager.Instance; }
        }

        /// <summary>
        /// Resolved on every access; RefreshUserBase checks it for null before use.
        /// </summary>
        private EB.Base.BaseManager baseManager
        {
            get { return EB.Sparx.Hub.Instance.BaseManager; }
        }
    }
}
