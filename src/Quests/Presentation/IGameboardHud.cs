/*
 * Contract for the quest gameboard HUD: reinitialised from an active quest, told of board events,
 * and updated with XP, gold, energy and withheld rewards.
 */
using UnityEngine;
using SOLTALIX;
using SMEvents = StateMachineEvents;
 
namespace Quests.Presentation {
	public interface IGameboardHud
	{
		void ReInit(ActiveQuest aq);
		void OnItemPickup();
		void OnResume();
		void OnLocalPlayerDone();
		void OnBoardTapped();
		void PauseWithheldRewardsUpdate(bool pause);
		void PulseWithheldRewards();
		void EarnXPAndGold(int xp, int gold);
		void UseEnergy(int energyUsed);
		void ForceBackClicked();
		void DisplayAmbushFeedback();
		GameObject GetGameObject();
	}
}
