/*
 * Camera contract: follow a player controller, optionally snapping, and toggle travelling.
 */
using UnityEngine;

namespace Quests.Presentation
{
	public interface IQuestBoardCamera
	{
		void SetTarget(QuestPlayerController target, bool snap);
		void SetTravelling(bool travelling, bool force = false);
	}
}
