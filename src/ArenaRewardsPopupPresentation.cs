/*
 * Builds one row per reward: first every ranked range in order, then every milestone. Init only
 * wires the close button, and the close action reads _parameters when it is clicked, so SetData
 * must run before the first close click. SetData keeps the parameters, adds the rows and lays out
 * the grid, then calls onReady. Each claim button starts disabled and is kept in _claimButtons
 * until IntroComplete enables them. A claim click hands the row's reward to the model, and the row
 * changes only if the model reports success.
 */
using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

/// <summary>
/// The arena rewards popup's view: the event's name and a row for each ranked range and milestone
/// with its rewards, a claim button while the reward may be claimed and a mark once it is. The
/// claim buttons take touches once the intro has played.
/// </summary>
public class ArenaRewardsPopupPresentation : MonoBehaviour
{
    public enum DisplayTypes
    {
        Default
    }

    public class Parameters
    {
        public ArenaRewardsPopup Screen;
        public IArenaRewardsPopupModel Model;
        public IArenaRewardsPopupCallbacks Callbacks;
    }

    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UIGrid _rows;
    [SerializeField] private GameObject _rowPrefab;
    [SerializeField] private ButtonSharedComponent _closeButton;

    private Parameters _parameters;
    private readonly List<BasicInputHandler> _claimButtons = new List<BasicInputHandler>();

    public void Init()
    {
        _closeButton.Instance.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, go => _parameters.Screen.CloseWindow()));
    }

    public void SetData(Parameters parameters, EB.Action onReady)
    {
        _parameters = parameters;
        EventsEvent data = parameters.Model.Event;
        FuseUtil.SafeSetText(_titleLabel, data.Name);
        foreach (EventsEvent.RankedRangesInfo.RankedRange range in data.RankedRanges.Ranges)
        {
            // Each foreach pass has its own range variable, so each row's lambda claims its own
            // range and not the last one.
            AddRow(EB.Localizer.Format("ID_UI_ARENA_REWARDS_RANKS", range.Min, range.Max), range, cb => parameters.Model.ClaimReward(range, cb));
        }
        foreach (EventsEvent.MilestoneInfo.Milestone milestone in data.Milestones.Milestones)
        {
            AddRow(EB.Localizer.Format("ID_UI_ARENA_REWARDS_POINTS", milestone.Points), milestone, cb => parameters.Model.ClaimReward(milestone, cb));
        }
        // The grid is laid out once, after every row has been added.
        _rows.Reposition();
        FuseUtil.SafeInvoke(onReady);
    }

    public void IntroComplete()
    {
        foreach (BasicInputHandler button in _claimButtons)
        {
            button.SetEnabled(true);
        }
    }

    private void AddRow(string title, EventsEvent.Reward reward, EB.Action<EB.Action<bool>> claim)
    {
        GameObject row = NGUITools.AddChild(_rows.gameObject, _rowPrefab);
        FuseUtil.SafeSetText(EB.Util.FindComponent<UILabel>(row, "Title"), title);
        foreach (RedeemerItem item in reward.Rewards)
        {
            RedeemerDisplay.Add(row.transform.Find("Rewards").gameObject, item, item.Quantity);
        }
        GameObject claimed = row.transform.Find("Claimed").gameObject;
        claimed.SetActive(reward.Claimed);
        BasicInputHandler button = EB.Util.FindComponent<BasicInputHandler>(row, "ClaimButton");
        // Claimable true and Claimed false shows the button. Claimed true hides it and shows the
        // mark instead.
        button.gameObject.SetActive(reward.Claimable && !reward.Claimed);
        // Disabled until IntroComplete, so no claim can start while the intro plays.
        button.SetEnabled(false);
        button.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, go => claim(EB.SafeAction.Wrap<bool>(this, wasClaimed =>
        {
            // If the model reports false, the button stays shown and can be clicked again.
            if (wasClaimed)
            {
                button.gameObject.SetActive(false);
                claimed.SetActive(true);
                _parameters.Callbacks.OnRewardClaim();
            }
        }))));
        _claimButtons.Add(button);
    }
}
