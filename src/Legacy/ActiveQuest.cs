using System.Collections;
using System.Collections.Generic;
using EB;

namespace Legacy
{
    /// <summary>
    /// A quest the player runs, as the quest store reads it: {"qid", "uniqueId", "category",
    /// "phase", "data", "buildings": [building]}. Quests of the AvE and AvA categories are alliance quests; an AvA quest is
    /// in its "placement", "attack" or "defend" phase.
    /// </summary>
    public class ActiveQuest
    {
        private readonly string _phase;

        public ActiveQuest(Hashtable data)
        {
            qid = Dot.String("qid", data, string.Empty);
            uniqueId = Dot.Integer("uniqueId", data, 0);
            category = Dot.String("category", data, string.Empty);
            _phase = Dot.String("phase", data, string.Empty);
            this.data = new Quests.Data(Dot.Object("data", data, null));
            buildings = new List<EB.Base.Building>();
            foreach (Hashtable building in Dot.Array("buildings", data))
            {
                buildings.Add(new EB.Base.Building(building));
            }
        }

        public string qid { get; private set; }
        public int uniqueId { get; private set; }
        public string category { get; private set; }
        public Quests.Data data { get; private set; }
        public List<EB.Base.Building> buildings { get; private set; }

        public bool isAllianceQuest
        {
            get { return category == "AvE" || category == "AvA"; }
        }

        public bool isPlacementPhase
        {
            get { return _phase == "placement"; }
        }

        public bool isAttackPhase
        {
            get { return _phase == "attack"; }
        }

        public bool isDefendPhase
        {
            get { return _phase == "defend"; }
        }
    }
}
