using UnityEngine;

/// <summary>
/// One day of a login-reward calendar: its number, its rewards, a stamp once claimed and a mark
/// when missed. A touch shows the day's reward popup.
/// </summary>
public class CalendarItem : MonoBehaviour
{
    [SerializeField] private UILabel _dayLabel;
    [SerializeField] private GameObject _rewardContainer;
    [SerializeField] private UIWidget _claimedStamp;
    [SerializeField] private GameObject _missedMark;
    [SerializeField] private float _stampDuration = 0.3f;

    private GameLoginRewardsUtils.CalendarDayData _day;
    private string _calendarType;

    public void Set(GameLoginRewardsUtils.CalendarDayData day, string calendarType)
    {
        _day = day;
        _calendarType = calendarType;
        FuseUtil.SafeSetText(_dayLabel, EB.Localizer.Format("ID_UI_COMMON_DAY_FORMAT", day.calendarDay));
        _claimedStamp.gameObject.SetActive(day.rewardState == GameLoginRewardsUtils.RewardState.kClaimed);
        _missedMark.SetActive(day.rewardState == GameLoginRewardsUtils.RewardState.kMissed);
        foreach (EB.Sparx.RedeemerItem reward in day.rewards)
        {
            RedeemerDisplay.Add(_rewardContainer, reward, reward.Quantity);
        }
        TformUIUtil.SetButtonOnClickEvent(gameObject, EB.SafeAction.Wrap<GameObject>(this, OnClicked));
    }

    /// <summary>
    /// The day's stamp fades in, then onComplete is called.
    /// </summary>
    public void PlayClaimedAnimation(EB.Action onComplete)
    {
        _claimedStamp.gameObject.SetActive(true);
        _claimedStamp.alpha = 0f;
        StartCoroutine(TformUIUtil.WaitForTween(TweenAlpha.Begin(_claimedStamp.gameObject, _stampDuration, 1f), onComplete));
    }

    private void OnClicked(GameObject go)
    {
        DailyRewardPopup.Show(new DailyRewardPopup.Parameters()
        {
            rowData = new LoginRewardsRow.Data() { day = _day },
            calendarType = _calendarType
        });
    }
}
