using UnityEngine;

/// <summary>
/// Shows a login-reward calendar: one item a day in its grid. Today's item is the day the
/// calendar's progress has reached.
/// </summary>
public abstract class AbstractCalendarWidget : MonoBehaviour
{
    public Grid grid;
    public UIWidget calendarContainer;
    public float calendarFadeDuration = 0.2f;
    [SerializeField] private GameObject _itemPrefab;

    public CalendarItem todaysCalendarItem { get; private set; }

    public void Setup(GameLoginRewardsUtils.CalendarData calendar)
    {
        foreach (Transform child in grid.uiGrid.transform)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        todaysCalendarItem = null;
        foreach (GameLoginRewardsUtils.CalendarDayData day in calendar.calendarDaysData)
        {
            CalendarItem item = NGUITools.AddChild(grid.uiGrid.gameObject, _itemPrefab).GetComponent<CalendarItem>();
            item.Set(day, GameLoginRewardsUtils.SafeGetCalendarCategory(calendar).ToString());
            if (day.calendarDay == calendar.boardData.progress)
            {
                todaysCalendarItem = item;
            }
        }
        grid.uiGrid.Reposition();
    }

    /// <summary>
    /// A static panel does not update its widgets.
    /// </summary>
    public void ToggleCalendarPanelStatic(bool isStatic)
    {
        grid.uiPanel.widgetsAreStatic = isStatic;
    }
}
