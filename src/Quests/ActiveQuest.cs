namespace Quests
{
    using System.Collections.Generic;

    /// <summary>
    /// A quest the player runs, over the quest store's record of it; a sync hands it the store's
    /// newer record (UpdateLegacyQuest).
    /// </summary>
    public class ActiveQuest
    {
        private Legacy.ActiveQuest legacyQuest;

        public ActiveQuest(Legacy.ActiveQuest legacyQuest) : this(legacyQuest, null)
        {
        }

        /// <summary>
        /// quests is the list the quest is kept in (its AvE or AvA list), null for a single quest.
        /// </summary>
        public ActiveQuest(Legacy.ActiveQuest legacyQuest, List<ActiveQuest> quests)
        {
            this.legacyQuest = legacyQuest;
        }

        public string qid
        {
            get { return legacyQuest.qid; }
        }

        public int uniqueId
        {
            get { return legacyQuest.uniqueId; }
        }

        public Data data
        {
            get { return legacyQuest.data; }
        }

        /// <summary>
        /// The map of the quest, as the quest store holds it.
        /// </summary>
        public Map map
        {
            get { return Legacy.QuestsManager.Instance.DB.GetQuestMap(legacyQuest.category, legacyQuest.data.sid); }
        }

        public List<EB.Base.Building> GetBuildings()
        {
            return legacyQuest.buildings;
        }

        public void UpdateLegacyQuest(Legacy.ActiveQuest quest)
        {
            legacyQuest = quest;
        }
    }
}
