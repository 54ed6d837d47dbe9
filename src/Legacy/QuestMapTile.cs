using System.Collections;
using System.Collections.Generic;

namespace Legacy
{
    /// <summary>
    /// One tile of a quest map: {"buffs": [buff name, ...]}, the buffs placed on its node.
    /// </summary>
    public class QuestMapTile
    {
        public List<string> buffs { get; private set; }

        public void Read(Hashtable data)
        {
            buffs = new List<string>();
            foreach (var buff in EB.Dot.Array("buffs", data))
            {
                buffs.Add(buff as string);
            }
        }
    }
}
