/*
 * Data for an arena rewards popup: Init takes an event, a display mode, a default display type and
 * a summary, and read-only properties of the same types return them.
 */
using System;
using Quests;
using EB.Sparx;

public interface IArenaRewardsPopupModel
{
	EventsEvent Event { get; }
	AchievementItem.DisplayMode DisplayMode { get; }
	ArenaRewardsPopupPresentation.DisplayTypes DefaultDisplayType { get; }
	Summary Summary { get; }

	void Init(EventsEvent eventData, AchievementItem.DisplayMode mode, ArenaRewardsPopupPresentation.DisplayTypes displayType, Summary summaryData);

    /// <summary>
    /// One overload claims a ranked range and the other a milestone, and each reports through a
    /// bool callback.
    /// </summary>
    void ClaimReward(EventsEvent.RankedRangesInfo.RankedRange rankInfo, EB.Action<bool> completed);
    void ClaimReward(EventsEvent.MilestoneInfo.Milestone milestone, EB.Action<bool> completed);
}
