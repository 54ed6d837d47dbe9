/*
 * Takes a key, a data table and a win condition, and keeps none of them.
 */
using System.Collections;

namespace Legacy
{
    public class AVAQuestCondition
    {
        public AVAQuestCondition(string key, Hashtable data, QuestsAvaWinCondition winCondition)
        {
        }
    }
}
