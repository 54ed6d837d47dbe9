/*
 * A quest action result whose constructor hands the data table and active quest straight to its
 * base, with a nested enum listing action kinds.
 */
using System;
using System.Collections;
using Legacy;

namespace Quests
{
    public class Action:QuestActionResult
    {
        public Action(Hashtable data, ActiveQuest quest):base(data, quest)
        {
            
        }
	    public enum Type
	    {
		    NONE,
		    MOVE_TO,
		    TELEPORT,
		    BATTLE,
		    AMBUSH,
		    BATTLE_COMPLETE,
		    FIGHT_LOST,
		    QUEST_COMPLETE,
		    CHAPTER_COMPLETE,
		    ACT_COMPLETE,
		    BARRIER_BLOCKED,
		    OUT_OF_ENERGY
	    }
    }
}
