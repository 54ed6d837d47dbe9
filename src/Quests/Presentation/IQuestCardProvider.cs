/*
 * Looks up the quest card at a given 2D position.
 */
using UnityEngine;

namespace Quests.Presentation
{
	public interface IQuestCardProvider
	{
		QuestCard GetQuestCard(Vector2 position);
	}
}
