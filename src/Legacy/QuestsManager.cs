/*
 * Runs the quest requests and keeps their results in one QuestDB. Initialize must come first,
 * because it sets Instance and the DB that every other member uses. Connect fetches "quests" and
 * marks the subsystem connected only when that succeeds, Refresh repeats the same fetch, and
 * Disconnect throws the DB away. Every request goes through Call, which reads a successful answer
 * into the DB before any event or callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EB;
using EB.Sparx;

namespace Legacy
{
    /// <summary>
    /// The quest store. It fetches the player's quests ("quests"), a quest's details
    /// ("questDetails"), begins quests ("beginQuest", "beginAveQuest") and fetches the alliance
    /// quests ("avxQuests", "avaDefendQuests"). Each answer updates the DB, raises onQuestsSync,
    /// then hands the alliance events it carries ("events": [{"event", "qid", "uniqueId",
    /// "user"}]) to onAvxEvent.
    /// </summary>
    public class QuestsManager : SubSystem, AutoRefreshingController.IRefreshable
    {
        public static QuestsManager Instance { get; private set; }

        public event EB.Action onQuestsSync;
        public event EB.Action<string, Quests.AvxEvent, QuestUserInfo, ActiveQuest> onAvxEvent;

        public QuestDB DB { get; private set; }

        public override void Initialize(Config config)
        {
            Instance = this;
            DB = new QuestDB();
            base.Initialize(config);
        }

        public override void Connect()
        {
            GetQuestsProgression((error, db) =>
            {
                // On failure the error is only logged and State is left unchanged, so the
                // subsystem does not reach Connected.
                if (error != null)
                {
                    EB.Debug.LogError("Could not fetch the quests: {0}", error);
                    return;
                }
                State = SubSystemState.Connected;
            });
        }

        public override void Disconnect(bool isLogout)
        {
            // A fresh DB drops every table, so the next session starts empty instead of with the
            // previous session's quests.
            DB = new QuestDB();
            base.Disconnect(isLogout);
        }

        public void Refresh(EB.Action<bool> callback)
        {
            // The refresher learns only success (true) or failure (false); a success has already
            // updated the DB and raised onQuestsSync.
            GetQuestsProgression((error, db) => callback(error == null));
        }

        public void GetQuestsProgression(EB.Action<string, QuestDB> callback)
        {
            Call("quests", null, true, callback);
        }

        public void GetQuestDetails(string category, string id, EB.Action<string, QuestDB> callback)
        {
            Call("questDetails", new Hashtable { { "category", category }, { "id", id } }, true, callback);
        }

        /// <summary>
        /// With sync set, the quest lists are synced before the callback.
        /// </summary>
        public void BeginQuest(string category, string sid, List<string> team, bool sync, EB.Action<string, QuestDB> callback)
        {
            Call("beginQuest", new Hashtable { { "category", category }, { "sid", sid }, { "team", new ArrayList(team) } }, sync, callback);
        }

        public void BeginAveQuest(string sid, int difficulty, List<RedeemerItem> expectedCost, EB.Action<string, QuestDB> callback)
        {
            var cost = new ArrayList();
            foreach (var item in expectedCost)
            {
                // Each cost item goes to the server as {"type", "data", "quantity"}.
                cost.Add(new Hashtable { { "type", item.Type }, { "data", item.Data }, { "quantity", item.Quantity } });
            }
            Call("beginAveQuest", new Hashtable { { "sid", sid }, { "difficulty", difficulty }, { "cost", cost } }, true, callback);
        }

        public void GetAvxActiveQuests(Hashtable args, EB.Action<string, QuestDB> callback)
        {
            Call("avxQuests", args, true, callback);
        }

        public void Call(string name, Hashtable args, bool sync, EB.Action<string, QuestDB> callback)
        {
            // On error the DB is left as it was and the callback gets a null DB. On success the
            // order is: read the answer, raise onQuestsSync if sync is set, raise the alliance
            // events, then call back, so every listener sees the updated DB.
            Hub.Instance.Request(name, args, (error, data) =>
            {
                if (error != null)
                {
                    callback(error, null);
                    return;
                }

                var factory = Hub.Instance.BaseManager.missionsBuilderFactory;
                DB.Read(data as Hashtable, factory);
                if (sync)
                {
                    FuseUtil.SafeInvoke(onQuestsSync);
                }
                foreach (Hashtable evt in Dot.Array("events", data))
                {
                    // Events come after the read so that FindQuest can find quests this same
                    // answer brought in.
                    RaiseAvxEvent(evt, factory);
                }
                callback(null, DB);
            });
        }

        private void RaiseAvxEvent(Hashtable evt, EB.Missions.IBuilderFactory factory)
        {
            Quests.AvxEvent avxEvent;
            var quest = DB.FindQuest(Dot.Integer("uniqueId", evt, 0));
            // Enum.TryParse is case-sensitive here, so the event name must match a Quests.AvxEvent
            // member exactly. Either failure drops the event with a log.
            if (!Enum.TryParse(Dot.String("event", evt, string.Empty), out avxEvent) || quest == null)
            {
                EB.Debug.LogError("Dropped the alliance event {0}", EB.JSON.Stringify(evt));
                return;
            }

            // evt["user"] is null when the key is missing, which gives a null user; a table there
            // makes the factory create a user info.
            var user = evt["user"] is Hashtable ? factory.CreateUserInfo() : null;
            if (onAvxEvent != null)
            {
                onAvxEvent(Dot.String("qid", evt, string.Empty), avxEvent, user, quest);
            }
        }
    }
}
