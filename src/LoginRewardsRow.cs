using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of one day's login rewards: the day, its rewards and the special rewards still to come,
/// with a mark once complete. It is ready the frame after it is set; when the login rewards are
/// fetched again it asks to be refreshed.
/// </summary>
public class LoginRewardsRow : MonoBehaviour, UIDependency
{
    public class Data
    {
        public GameLoginRewardsUtils.CalendarDayData day;
        public List<UpcomingReward.UpcomingRewardData> upcomingRewards;
    }

    public UIWidget alignerAnchor;
    [SerializeField] private UILabel _dayLabel;
    [SerializeField] private GameObject _rewardContainer;
    [SerializeField] private GameObject _upcomingContainer;
    [SerializeField] private GameObject _upcomingRewardPrefab;
    [SerializeField] private GameObject _completeMark;

    public EB.Action onRefreshCallback;

    private bool _isReady;
    private EB.Sparx.LoginRewards2Manager _loginRewards;

    public EB.Action onReadyCallback { get; set; }

    public EB.Action onDeactivateCallback { get; set; }

    public bool IsReady()
    {
        return _isReady;
    }

    void OnEnable()
    {
        _loginRewards = EB.Sparx.Hub.Instance.LoginRewards2Manager;
        _loginRewards.BoardsUpdated += OnBoardsUpdated;
    }

    void OnDisable()
    {
        _loginRewards.BoardsUpdated -= OnBoardsUpdated;
        onDeactivateCallback.SafeInvoke();
    }

    public void Set(Data data)
    {
        FuseUtil.SafeSetText(_dayLabel, EB.Localizer.Format("ID_UI_COMMON_DAY_FORMAT", data.day.calendarDay));
        foreach (EB.Sparx.RedeemerItem reward in data.day.rewards)
        {
            RedeemerDisplay.Add(_rewardContainer, reward, reward.Quantity);
        }
        if (data.upcomingRewards != null)
        {
            foreach (UpcomingReward.UpcomingRewardData upcoming in data.upcomingRewards)
            {
                EB.Util.FindComponent<UpcomingReward>(NGUITools.AddChild(_upcomingContainer, _upcomingRewardPrefab)).Init(upcoming);
            }
        }
        StartCoroutine(BecomeReady());
    }

    private IEnumerator BecomeReady()
    {
        yield return null;
        _isReady = true;
        onReadyCallback.SafeInvoke();
    }

    public void ShowCompleteAnimation(EB.Action onComplete)
    {
        _completeMark.SetActive(true);
        onComplete.SafeInvoke();
    }

    private void OnBoardsUpdated()
    {
        onRefreshCallback.SafeInvoke();
    }
}
