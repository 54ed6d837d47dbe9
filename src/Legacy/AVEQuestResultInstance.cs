/*
 * Built from a data table and a visible walkable count; keeps neither value.
 */
using System.Collections;

namespace Legacy
{
    public class AVEQuestResultInstance
    {
        public AVEQuestResultInstance(Hashtable data, int visibleWalkableCount)
        {
        }
    }
}
