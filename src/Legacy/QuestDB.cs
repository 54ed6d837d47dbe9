/*
 * Keeps the quest data between server answers. QuestsManager.Call hands each answer to Read, which
 * swaps in each quest table the answer carries and merges summaries and maps under a
 * "category/sid" key. The getters then look things up in what was last read: FindQuest searches
 * all six quest tables, and the set lookups filter AvailableSets by category. GetAvaDefendQuests
 * goes back through QuestsManager.Instance, so the manager must be initialized first.
 */
using System.Collections;
using System.Collections.Generic;
using EB;

namespace Legacy
{
    /// <summary>
    /// The quest store's tables, read from the server's answers; a table an answer leaves out
    /// keeps what it had. {"active": [quest], "expired": [quest], "ave": [quest],
    /// "avaPlacement": [quest], "avaAttack": [quest], "avaDefend": [quest], "quests": [summary
    /// with its "map"], "sets": [set], "chests": {chest id: asset}}
    /// </summary>
    public class QuestDB
    {
        /// <summary>
        /// Summaries and maps share the key that Key builds, and Read fills both for each entry of
        /// "quests"; entries are added or overwritten, never removed.
        /// </summary>
        private readonly Dictionary<string, Quests.Summary> _summaries = new Dictionary<string, Quests.Summary>();
        private readonly Dictionary<string, QuestMap> _maps = new Dictionary<string, QuestMap>();
        /// <summary>
        /// Starts empty, so GetChestAssetFromRedeemer gives null rather than failing before any
        /// answer carries "chests"; Read keeps this table when an answer has none.
        /// </summary>
        private Hashtable _chests = new Hashtable();

        public QuestDB()
        {
            ActiveQuests = new Dictionary<string, ActiveQuest>();
            ExpiredQuests = new Dictionary<string, ActiveQuest>();
            AveQuests = new List<ActiveQuest>();
            AvaPlacementQuests = new List<ActiveQuest>();
            AvaAttackQuests = new List<ActiveQuest>();
            AvaDefendQuests = new List<ActiveQuest>();
            AvailableSets = new List<Quests.Set>();
        }

        public Dictionary<string, ActiveQuest> ActiveQuests { get; private set; }
        public Dictionary<string, ActiveQuest> ExpiredQuests { get; private set; }
        public List<ActiveQuest> AveQuests { get; private set; }
        public List<ActiveQuest> AvaPlacementQuests { get; private set; }
        public List<ActiveQuest> AvaAttackQuests { get; private set; }
        public List<ActiveQuest> AvaDefendQuests { get; private set; }
        public List<Quests.Set> AvailableSets { get; private set; }

        public void Read(Hashtable data, EB.Missions.IBuilderFactory factory)
        {
            // A table the answer leaves out keeps what it held.
            ActiveQuests = ByQid(ReadQuests("active", data)) ?? ActiveQuests;
            ExpiredQuests = ByQid(ReadQuests("expired", data)) ?? ExpiredQuests;
            AveQuests = ReadQuests("ave", data) ?? AveQuests;
            AvaPlacementQuests = ReadQuests("avaPlacement", data) ?? AvaPlacementQuests;
            AvaAttackQuests = ReadQuests("avaAttack", data) ?? AvaAttackQuests;
            AvaDefendQuests = ReadQuests("avaDefend", data) ?? AvaDefendQuests;
            // Summaries are merged rather than replaced, so a summary absent from this answer
            // keeps its old entry and map.
            foreach (Hashtable quest in Dot.Array("quests", data))
            {
                var summary = new Quests.Summary(quest);
                var map = factory.CreateMap();
                map.Read(Dot.Object("map", quest, null), factory);
                // Category "AvE" and sid "q7" are stored under "AvE/q7"; a later entry with that
                // key replaces both the summary and its map.
                _summaries[Key(summary.category, summary.sid)] = summary;
                _maps[Key(summary.category, summary.sid)] = map;
            }
            var sets = Dot.Array("sets", data, null);
            // Sets are replaced as a whole whenever "sets" is present, even when it is empty; when
            // it is absent the old list stays.
            if (sets != null)
            {
                AvailableSets = new List<Quests.Set>();
                foreach (Hashtable set in sets)
                {
                    AvailableSets.Add(new Quests.Set(set));
                }
            }
            _chests = Dot.Object("chests", data, _chests);
        }

        /// <summary>
        /// Returns null, not an empty list, when the key is absent, which lets Read keep the old
        /// table; an empty array clears it.
        /// </summary>
        private static List<ActiveQuest> ReadQuests(string key, Hashtable data)
        {
            var array = Dot.Array(key, data, null);
            if (array == null)
            {
                return null;
            }
            var quests = new List<ActiveQuest>();
            foreach (Hashtable quest in array)
            {
                quests.Add(new ActiveQuest(quest));
            }
            return quests;
        }

        private static Dictionary<string, ActiveQuest> ByQid(List<ActiveQuest> quests)
        {
            if (quests == null)
            {
                return null;
            }
            var byQid = new Dictionary<string, ActiveQuest>();
            foreach (var quest in quests)
            {
                // For a repeated qid the later quest overwrites the earlier one, so only one of
                // them is kept.
                byQid[quest.qid] = quest;
            }
            return byQid;
        }

        private static string Key(string category, string sid)
        {
            return category + "/" + sid;
        }

        /// <summary>
        /// The quest with the unique id in any table, or null.
        /// </summary>
        public ActiveQuest FindQuest(int uniqueId)
        {
            // Tables are searched in this order and the first match wins, so a quest in both the
            // active and expired tables comes from the active one.
            var tables = new IEnumerable<ActiveQuest>[] { ActiveQuests.Values, ExpiredQuests.Values, AveQuests, AvaPlacementQuests, AvaAttackQuests, AvaDefendQuests };
            foreach (var table in tables)
            {
                foreach (var quest in table)
                {
                    if (quest.uniqueId == uniqueId)
                    {
                        return quest;
                    }
                }
            }
            return null;
        }

        public Quests.Summary GetQuestSummary(string category, string sid)
        {
            Quests.Summary summary;
            return _summaries.TryGetValue(Key(category, sid), out summary) ? summary : null;
        }

        public Quests.Map GetQuestMap(string category, string sid)
        {
            QuestMap map;
            return _maps.TryGetValue(Key(category, sid), out map) ? map as Quests.Map : null;
        }

        /// <summary>
        /// Fetches the AvA quests in their defend phase (the server's "avaDefendQuests").
        /// </summary>
        public void GetAvaDefendQuests(EB.Action<string, List<ActiveQuest>> callback)
        {
            QuestsManager.Instance.Call("avaDefendQuests", null, true, (error, db) =>
            {
                // Sync is set, so onQuestsSync has fired by now. On error the list is null;
                // otherwise it is this DB's AvaDefendQuests as it stands.
                callback(error, error == null ? AvaDefendQuests : null);
            });
        }

        public Quests.Set GetQuestSetOfQuest(string category, string sid)
        {
            // Find gives the first matching set in list order, or null when no set of that
            // category lists the sid.
            return AvailableSets.Find(set => set.category == category && set.quests.Contains(sid));
        }

        public int GetQuestSetCount(string category)
        {
            return AvailableSets.FindAll(set => set.category == category).Count;
        }

        public Quests.Set GetQuestSetFromCategory(string category, int index)
        {
            var sets = AvailableSets.FindAll(set => set.category == category);
            // Indexes only the sets of that category: with sets A(AvE), B(AvA), C(AvE), index 1
            // for "AvE" gives C. An out-of-range index gives null.
            return index >= 0 && index < sets.Count ? sets[index] : null;
        }

        public string GetChestAssetFromRedeemer(string chestID)
        {
            // A missing chest id gives null from the Hashtable indexer, as does a value that is
            // not a string.
            return _chests[chestID] as string;
        }
    }
}
