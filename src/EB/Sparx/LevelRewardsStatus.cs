/*
 * Turns the server's "levelRewards" section into a list of per-resource levels, one
 * LevelRewardsType for each entry of its "types" array.
 */
using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    public class LevelRewardsStatus
    {
        public LevelRewardsStatus(Hashtable data)
        {
            Types = new List<LevelRewardsType>();
            foreach (Hashtable type in Dot.Array("types", data))
            {
                Types.Add(new LevelRewardsType(type));
            }
        }

        public List<LevelRewardsType> Types { get; private set; }
    }
}
