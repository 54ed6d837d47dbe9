/*
 * Built from a data table and a quest; stores nothing from either.
 */
using System.Collections;

namespace Legacy
{
    public class QuestActionResult
    {
        public QuestActionResult(Hashtable data, Quests.ActiveQuest quest)
        {
        }
    }
}
