/*
 * Built from a data table and an AvA config; stores nothing from either.
 */
using System.Collections;

namespace Legacy
{
    public class AVAQuestResult
    {
        public AVAQuestResult(Hashtable data, AvaConfig config)
        {
        }
    }
}
