using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The "today's rewards" popup: a row for today's day of each calendar whose prizes the server
/// awarded at this login, with the calendar's special rewards still to come. It is its own model
/// and callbacks: close closes it; calendar closes it and opens the calendar.
/// </summary>
public class LoginRewardsPopup : TFormWindow, LoginRewardsPopup.ILoginRewardsModel, LoginRewardsPopup.ILoginRewardsCallbacks
{
    public interface ILoginRewardsModel
    {
        int GetDayCount();
        GameLoginRewardsUtils.CalendarDayData GetDayAt(int index);
        LoginRewardsRow.Data GetDataAt(int index);
        List<UpcomingReward.UpcomingRewardData> GetSpecialRewardsAt(int index, int calendarDay);
    }

    public interface ILoginRewardsCallbacks
    {
        void OnClose();
        void OnCalendarClicked();
    }

    public static string PresentationPrefabPath = "UI/Popups/LoginRewards/LoginRewardsPopupPresentation";

    private List<GameLoginRewardsUtils.CalendarData> _calendars;
    private LoginRewardsPopupPresentation _presentation;
    private bool _calendarClicked;

    /// <summary>
    /// Opens the popup unless no prizes were awarded today or it is open already. cb gets whether
    /// it opened, and, once it has closed, whether the player went on to the calendar.
    /// </summary>
    public static void Show(EB.Action<bool, bool> cb)
    {
        if (GameLoginRewardsUtils.FetchAwardedCalendars().Count == 0 || WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "LoginRewardsPopup") != null)
        {
            cb(false, false);
            return;
        }
        WindowManager.Instance.Open(RobotsWindowLayer.Popup, "LoginRewardsPopup", null,
            info => cb(true, ((LoginRewardsPopup)info.window)._calendarClicked), false, false);
    }

    protected override IEnumerator DoWindowInitialization()
    {
        _calendars = GameLoginRewardsUtils.FetchAwardedCalendars();
        yield return EB.Coroutines.Run(this, EB.UIUtils.CreatePresentationSCI(PresentationPrefabPath, _presentationSCI, typeof(LoginRewardsPopupPresentation)));
        _presentation = EB.Util.FindComponent<LoginRewardsPopupPresentation>(_presentationSCI.gameObject);

        bool allClaimed = true;
        for (int i = 0; i < GetDayCount(); i++)
        {
            allClaimed &= GetDayAt(i) == null || GetDayAt(i).rewardState == GameLoginRewardsUtils.RewardState.kClaimed;
        }
        _presentation.Init(new LoginRewardsPopupPresentation.Parameters() { model = this, callbacks = this, hasClaimedRewards = allClaimed }, WindowInitialized);
    }

    protected override void WindowEnter(bool isFirstEntry)
    {
        _presentation.Setup();
        base.WindowEnter(isFirstEntry);
    }

    protected override void OnIntroTransitionComplete()
    {
        _presentation.OnIntroTransitionComplete();
        base.OnIntroTransitionComplete();
    }

    public int GetDayCount()
    {
        return _calendars.Count;
    }

    /// <summary>
    /// Today's day of the calendar: the one its progress has reached.
    /// </summary>
    public GameLoginRewardsUtils.CalendarDayData GetDayAt(int index)
    {
        return index < _calendars.Count ? _calendars[index].calendarDaysData.Find(day => day.calendarDay == _calendars[index].boardData.progress) : null;
    }

    public LoginRewardsRow.Data GetDataAt(int index)
    {
        return new LoginRewardsRow.Data() { day = GetDayAt(index) };
    }

    /// <summary>
    /// The rewards of the calendar's special days after the given one, each with the days to it.
    /// </summary>
    public List<UpcomingReward.UpcomingRewardData> GetSpecialRewardsAt(int index, int calendarDay)
    {
        List<UpcomingReward.UpcomingRewardData> upcoming = new List<UpcomingReward.UpcomingRewardData>();
        foreach (GameLoginRewardsUtils.CalendarDayData day in _calendars[index].calendarDaysData)
        {
            if (day.special && day.calendarDay > calendarDay)
            {
                foreach (EB.Sparx.RedeemerItem reward in day.rewards)
                {
                    upcoming.Add(new UpcomingReward.UpcomingRewardData() { prize = reward, days = day.calendarDay - calendarDay });
                }
            }
        }
        return upcoming;
    }

    public void OnClose()
    {
        CloseWindow();
    }

    public void OnCalendarClicked()
    {
        _calendarClicked = true;
        CloseWindow();
        DailyLoginPopup.Show(new DailyLoginPopup.Parameters() { firstTimeLoginState = false });
    }
}
