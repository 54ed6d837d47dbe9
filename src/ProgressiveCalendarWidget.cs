/// <summary>
/// The calendar of stamp and non-consecutive calendars: each login stamps the next day.
/// </summary>
public class ProgressiveCalendarWidget : AbstractCalendarWidget
{
}
