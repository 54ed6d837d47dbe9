/*
 * Holds the popup's event, display mode, display type and summary as read-only values set by Init.
 * It also forwards ranked-range or milestone reward claims to the events manager. Each claim
 * raises a communication busy blocker, drops it when the manager's callback arrives, and then
 * passes the claimed flag to the caller.
 */
using UnityEngine;
using System;
using EB.Sparx;

[InjectorClassAttribute("default", null)]
public class ArenaRewardsPopupModel : IArenaRewardsPopupModel 
{
	private EventsEvent _eventData;
	private AchievementItem.DisplayMode _mode;
	private ArenaRewardsPopupPresentation.DisplayTypes _displayType;
	private Quests.Summary _summaryData;

	public EventsEvent Event						{ get {return _eventData;} }
	public AchievementItem.DisplayMode DisplayMode	{ get { return _mode;}}
	public ArenaRewardsPopupPresentation.DisplayTypes DefaultDisplayType { get { return _displayType; } }
	public Quests.Summary Summary { get { return _summaryData; } }



	public void Init(EventsEvent eventData, AchievementItem.DisplayMode  mode, ArenaRewardsPopupPresentation.DisplayTypes displayType, Quests.Summary summaryData)
	{
		_eventData = eventData;
		_mode = mode;
		_displayType = displayType;
		_summaryData = summaryData;
	}

	public void ClaimReward(EventsEvent.RankedRangesInfo.RankedRange rankInfo, EB.Action<bool> completed)
	{
		// A null rank range does nothing: no blocker is added and completed is never called.
		if (rankInfo != null)
		{
			BusyBlockerManager.Instance.AddBlocker(FuseBlockerFlag.BlockingCommunication, null);
			Hub.Instance.EventsManager.ClaimRanked(rankInfo, (bool claimed) => 
			{
				// The blocker is cleared before completed runs, whether the claim succeeded or
				// not.
				BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.BlockingCommunication, null);
				FuseUtil.SafeInvoke(completed, claimed);
			});
		}
	}

	public void ClaimReward(EventsEvent.MilestoneInfo.Milestone milestone, EB.Action<bool> completed)
	{
		// Same null handling as the ranked overload: completed is skipped when milestone is null.
		if (milestone != null)
		{
			BusyBlockerManager.Instance.AddBlocker(FuseBlockerFlag.BlockingCommunication, null);
			Hub.Instance.EventsManager.ClaimMilestone(milestone, (bool claimed) => 
			{
				BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.BlockingCommunication, null);
				FuseUtil.SafeInvoke(completed, claimed);
			});
		}
	}
}
