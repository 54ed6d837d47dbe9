using System.Collections;
using System.Collections.Generic;

namespace Legacy
{
    /// <summary>
    /// One tile of a quest map: {"buffs": [buff name, ...], "building": building}, the buffs placed
    /// on its node and what stands on it.
    /// </summary>
    public class QuestMapTile
    {
        public List<string> buffs { get; private set; }
        public EB.Base.Building building { get; private set; }

        public void Read(Hashtable data)
        {
            buffs = new List<string>();
            foreach (var buff in EB.Dot.Array("buffs", data))
            {
                buffs.Add(buff as string);
            }
            Hashtable standing = EB.Dot.Object("building", data, null);
            building = standing != null ? new EB.Base.Building(standing) : null;
        }
    }
}
