/*
 * Holds the login calendars fetched from GameLoginRewardsUtils and the index of the one on
 * display. Init fetches the list and selects the first calendar whose board has awarded prizes.
 * SetCurrentCalendar moves the index by name and fires OnCalendarChanged, which the presentation
 * uses to redraw. The guarded accessors return null or zero instead of reading past the end of the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

[InjectorClass("default")]
public class DailyLoginModel : DailyLoginPopup.IDailyLoginModel
{
    private List<GameLoginRewardsUtils.CalendarData> _calendarDataCollection;
    /// <summary>
    /// Starts at 0 and is not reset by Init, so a refetch in which no calendar has awarded prizes
    /// keeps the earlier index.
    /// </summary>
    private int _selectedCalendarIndex;
    private EB.Action _onCalendarChanged;

    public string CurrentTabId
    {
        get { return (_selectedCalendarIndex < _calendarDataCollection.Count) ? GameLoginRewardsUtils.SafeGetCalendarName(_calendarDataCollection[_selectedCalendarIndex]) : string.Empty; }
    }

    public int CalanderCount
    {
        get { return !FuseUtil.IsNullOrEmpty(_calendarDataCollection) ? _calendarDataCollection.Count : 0; }
    }

    public EB.Action OnCalendarChanged
    {
        get { return _onCalendarChanged; }
        set { _onCalendarChanged = value; }
    }

    public GameLoginRewardsUtils.CalendarData SelectedCalendar
    {
        get { return !FuseUtil.IsNullOrEmpty(_calendarDataCollection) && _selectedCalendarIndex < _calendarDataCollection.Count ? _calendarDataCollection[_selectedCalendarIndex] : null; }
    }

    #region IDailyLoginModel implementation

    public void Init()
    {
        _calendarDataCollection = GameLoginRewardsUtils.FetchCalendarData();
        if (_calendarDataCollection != null)
        {
            for (int i = 0; i < _calendarDataCollection.Count; ++i)
            {
                if (_calendarDataCollection[i].boardData != null && !FuseUtil.IsNullOrEmpty(_calendarDataCollection[i].boardData.prizesAwarded))
                {
                    _selectedCalendarIndex = i;
                    break;
                }
            }
        }
    }

    public void Refresh()
    {
        Init();
    }

    /// <summary>
    /// Does nothing when the name already matches the selection or matches no calendar, so the
    /// event fires only on a real change. For example, with calendars A and B and A selected,
    /// passing B sets the index to 1 and fires once; passing A or C fires nothing.
    /// </summary>
    public void SetCurrentCalendar(string calendarName)
    {
        if (GameLoginRewardsUtils.SafeGetCalendarName(SelectedCalendar) != calendarName)
        {
            for (int i = 0; i < _calendarDataCollection.Count; ++i)
            {
                if (GameLoginRewardsUtils.SafeGetCalendarName(_calendarDataCollection[i]) == calendarName)
                {
                    _selectedCalendarIndex = i;
                    FuseUtil.SafeInvoke(_onCalendarChanged);
                    break;
                }
            }
        }
    }

    public GameLoginRewardsUtils.CalendarData GetCalendarAt(int index)
    {
        return !FuseUtil.IsNullOrEmpty(_calendarDataCollection) && index < _calendarDataCollection.Count ? _calendarDataCollection[index] : null;
    }

    public string GetPresentationPrefabPath()
    {
        return "UI/Popups/DailyLogin/DailyLoginPresentation";
    }

    #endregion
}
