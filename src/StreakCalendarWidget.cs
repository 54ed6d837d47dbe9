/// <summary>
/// The calendar of consecutive calendars: the days of a streak of logins.
/// </summary>
public class StreakCalendarWidget : AbstractCalendarWidget
{
}
