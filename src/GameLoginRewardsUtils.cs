using System.Collections;
using System.Collections.Generic;
using EB.Sparx;

/// <summary>
/// The login-reward calendars as the views show them, read from the boards of the login-rewards
/// manager.
/// </summary>
public static class GameLoginRewardsUtils
{
    public enum CalendarType
    {
        stamp,
        nonconsecutive,
        consecutive
    }

    public enum RewardState
    {
        kLocked,
        kPending,
        kClaimed,
        kMissed
    }

    public class CalendarDayData
    {
        public int calendarDay;
        public RewardState rewardState;
        // A special day's rewards are announced as upcoming on the days before it.
        public bool special;
        public List<RedeemerItem> rewards = new List<RedeemerItem>();
    }

    public class CalendarData
    {
        public LoginRewards2Manager.Board boardData;
        public int daysRemaining;
        public bool currentDayViewed;
        public List<CalendarDayData> calendarDaysData = new List<CalendarDayData>();
    }

    /// <summary>
    /// The calendars whose prizes the server awarded at the day's first login.
    /// </summary>
    public static List<CalendarData> FetchAwardedCalendars()
    {
        return FetchCalendarData().FindAll(calendar => !FuseUtil.IsNullOrEmpty(calendar.boardData.prizesAwarded));
    }

    /// <summary>
    /// One calendar a board, in the server's order; none before the boards are fetched. A board's
    /// progress is the number of its days done, so the days after it remain.
    /// </summary>
    public static List<CalendarData> FetchCalendarData()
    {
        List<CalendarData> calendars = new List<CalendarData>();
        if (Hub.Instance.LoginRewards2Manager.Boards == null)
        {
            return calendars;
        }
        foreach (LoginRewards2Manager.Board board in Hub.Instance.LoginRewards2Manager.Boards)
        {
            CalendarData calendar = new CalendarData() { boardData = board };
            foreach (Hashtable day in board.days)
            {
                CalendarDayData dayData = new CalendarDayData()
                {
                    calendarDay = EB.Dot.Integer("day", day, 0),
                    special = EB.Dot.Bool("special", day, false)
                };
                System.Enum.TryParse("k" + EB.Dot.String("state", day, "locked"), true, out dayData.rewardState);
                dayData.rewards.AddRange(RedeemerItem.List("rewards", day));
                calendar.calendarDaysData.Add(dayData);
            }
            calendar.daysRemaining = System.Math.Max(0, calendar.calendarDaysData.Count - board.progress);
            calendars.Add(calendar);
        }
        return calendars;
    }

    public static string SafeGetCalendarName(CalendarData calendar)
    {
        return calendar != null && calendar.boardData != null ? calendar.boardData.name : string.Empty;
    }

    /// <summary>
    /// The board's category; an unknown one reads as a stamp calendar.
    /// </summary>
    public static CalendarType SafeGetCalendarCategory(CalendarData calendar)
    {
        CalendarType type = CalendarType.stamp;
        if (calendar != null && calendar.boardData != null)
        {
            System.Enum.TryParse(calendar.boardData.category, out type);
        }
        return type;
    }

    /// <summary>
    /// Answers whether the player has login-reward calendars: from the boards already fetched, or,
    /// when forced or before any were fetched, once they have been fetched again.
    /// </summary>
    public static void RequestLoginRewards(EB.Action<bool> onComplete, bool forceRefresh)
    {
        LoginRewards2Manager manager = Hub.Instance.LoginRewards2Manager;
        if (forceRefresh || manager.Boards == null)
        {
            manager.FetchBoards(onComplete);
            return;
        }
        FuseUtil.SafeInvoke(onComplete, manager.Boards.Count > 0);
    }
}
