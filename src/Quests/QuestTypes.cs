/*
 * Eight compass directions, and the kinds of event a quest session can report, ending with Resync.
 */
using UnityEngine;

namespace Quests {
	public enum Direction {
		NORTH,
		SOUTH,
		EAST,
		WEST,
		NORTHWEST,
		NORTHEAST,
		SOUTHWEST,
		SOUTHEAST
	}

	public enum AvxEvent {
		UserJoin,
		UserLeave,
		UserMove,
		UserItemUse,
		UserFightLock,
		UserFightActivate,
		UserFightBegin,
		UserFightEnd,
		QuestBegin,
		QuestEnd,
		DefenseUpdated,

		Resync
	}
}
