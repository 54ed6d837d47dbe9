/*
 * Draws the daily login calendar view: one tab per calendar, a timer, description and
 * days-remaining labels, and one of two calendar widgets chosen by the selected calendar's
 * category. Init wires the buttons, builds the tabs and aligns the layout before reporting back. A
 * tab click changes the model, whose OnCalendarChanged hook runs UpdateCalendarDisplay again. Each
 * redraw hides the widget panel; RefreshCalendarDisplay then fades it back in under an input
 * blocker and may play today's highlight, which Setup gates by a stored timestamp.
 */
using EB;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DailyLoginPresentation : MonoBehaviour
{
    public class Parameters
    {
        public DailyLoginPopup.IDailyLoginModel model;
        public DailyLoginPopup.IDailyLoginCallbacks callbacks;
        public bool firstTimeLoginState;
    }

    /// <summary>
    /// Profile key for the time the calendar was last shown in its first-view state; a value of 0
    /// means it was never shown.
    /// </summary>
    private const string CALENDAR_LAST_VIEWED_TIMESTAMP_KEY = "calendarLastViewedTimestamp";

    #region References
    [Header("General")]
    [SerializeField] private ButtonSharedComponent _closeButtonContainer;
    [SerializeField] private ButtonSharedComponent _infoButtonContainer;
    [SerializeField] private TimerSharedComponent _timerContainer;

    [Header("Tabs Bar")]
    [SerializeField] private ScrollingTabBarSharedComponent _tabBarContainer;
    [SerializeField] private GameObject _tabPrefab;

    [Header("Calendar Description Bar")]
    [SerializeField] private UILabel _calendarDescriptionLabel;
    [SerializeField] private UILabel _calendarDaysRemainingLabel;
    [SerializeField] private UILabel _calendarTypeIcon;

    [Header("Calendar Widgets")]
    [SerializeField] private ProgressiveCalendarWidget _progressiveCalendarWidget;
    [SerializeField] private StreakCalendarWidget _streakCalendarWidget;

    [Header("Aligners")]
    [SerializeField] private AlignUIElements _headerAligner;
    [SerializeField] private AlignUIElements _infoAligner;
    #endregion

    private Parameters _config;
    private bool _calendarIsRefreshing = false;
    private bool _firstTimeLoginState;
    /// <summary>
    /// Set in UpdateCalendarDisplay from the calendar category. It stays null until a calendar of a
    /// known category is drawn, so most methods check it and its grid before use.
    /// </summary>
    private AbstractCalendarWidget activeCalendarWidget;

    /// <summary>
    /// Waits one frame after the intro transition, then clears widgetsAreStatic on the active
    /// grid's panel and refreshes it. It then tries the current-day highlight, which needs the
    /// first-view state set by Setup.
    /// </summary>
    public void OnIntroTransitionComplete()
    {
        EB.Coroutines.NextFrame(
            EB.SafeAction.Wrap(this, () =>
            {
                if (activeCalendarWidget != null && activeCalendarWidget.grid != null && activeCalendarWidget.grid.uiPanel != null)
                {
                    activeCalendarWidget.grid.uiPanel.widgetsAreStatic = false;
                    activeCalendarWidget.grid.uiPanel.Refresh();
                }

                PlayCurrentDayHighlightAnimation(null);
            }));
    }

    #region Setup
    /// <summary>
    /// Initialize the presentation.
    /// </summary>
    /// <param name="config">Config.</param>
    /// <param name="callBack">Call back.</param>
    public void Init(Parameters config, EB.Action callBack)
    {
        _config = config;
        // Routes the model's change event to this view, so a tab click, through
        // SetCurrentCalendar, redraws the calendar.
        _config.model.OnCalendarChanged = new EB.Action(OnTabButtonClicked);

        EB.UIUtils.WaitForUIDependencies(
            EB.SafeAction.Wrap(this, () =>
            {
                CacheReferences();
                SetupCallbacks();
                PopulateTabs();

                // callBack fires at the end of AlignWindowElements, after the first calendar draw
                // and grid layout.
                StartCoroutine(AlignWindowElements(callBack));
            }),
            EB.UIUtils.GetUIDependencies(this));
    }

    /// <summary>
    /// Setup this instance.
    /// </summary>
    public void Setup(EB.Action onComplete)
    {
        // The flag from the popup wins; otherwise it is derived from the stored timestamp. For
        // example, with the beginning of day at 1000, a stored 900 gives true, a stored 1200 gives
        // false, and a missing value (0) gives true.
        _firstTimeLoginState = _config.firstTimeLoginState;

        if (!_firstTimeLoginState)
        {
            // Using the UL's timestamp of beginning of day as all queried calendars will have
            // been refetched within this day.
            int lastViewedTimestamp = Profile.Instance.GetIntValue(CALENDAR_LAST_VIEWED_TIMESTAMP_KEY, 0);
            _firstTimeLoginState = (lastViewedTimestamp == 0) || (lastViewedTimestamp < EB.Sparx.Hub.Instance.LoginRewards2Manager.beginningOfDayTimestamp);
        }

        // Storing the current time means a later view on the same day finds a timestamp at or
        // after the beginning of day and skips the highlight, unless the popup forces the flag.
        if (_firstTimeLoginState)
        {
            Profile.Instance.SetIntValue(CALENDAR_LAST_VIEWED_TIMESTAMP_KEY, EB.Time.Now, true);
        }

        FuseUtil.SafeInvoke(onComplete);
    }

    private void CacheReferences()
    {
    }

    private void SetupCallbacks()
    {
        // Close and info clicks go straight to the injected callbacks: close ends in
        // TFormWindow.CloseWindow, and info opens the template popup.
        TformUIUtil.SafeSetOnClickEvent(_closeButtonContainer.Instance, EB.SafeAction.Wrap<GameObject>(this, _config.callbacks.OnClose));
        TformUIUtil.SafeSetOnClickEvent(_infoButtonContainer.Instance, EB.SafeAction.Wrap<GameObject>(this, _config.callbacks.OnInfoClicked));
    }
    #endregion

    #region Tabs
    /// <summary>
    /// Fills the tab bar only after its container finishes Init. It adds one tab per non-null
    /// calendar, named by SafeGetCalendarName, then selects the model's current tab.
    /// </summary>
    private void PopulateTabs()
    {
        EB.Action onInitComplete = () =>
        {
            // set proper event callbacks cos in case we have default argument we don't want it
            _tabBarContainer.Instance.tabContainer.OnTabClicked = EB.SafeAction.Wrap<string>(this, _config.callbacks.OnTabClicked);

            for (int i = 0; i < _config.model.CalanderCount; i++)
            {
                GameLoginRewardsUtils.CalendarData calendarData = _config.model.GetCalendarAt(i);
                // GetCalendarAt returns null for an index past the list, so such entries get no
                // tab.
                if (calendarData == null)
                {
                    continue;
                }

                // Get the calendar name.
                string calendarName = GameLoginRewardsUtils.SafeGetCalendarName(calendarData);

                // Add row.
                SOLTALIX.UI.TabInfo cal = _tabBarContainer.Instance.tabContainer.AddNewTab(calendarName, _tabPrefab);
                cal.Init(calendarName);
            }

            _tabBarContainer.Instance.tabContainer.SetSelectedTab(_config.model.CurrentTabId, gameObject);
        };

        _tabBarContainer.Instance.tabContainer.Init(false, onInitComplete);
    }
    #endregion

    #region Refresh and Alignment
    /// <summary>
    /// Shared by the first layout and the refresh after timer expiry. It draws the selected
    /// calendar if there is one, then waits a frame before repositioning the info aligner. It then
    /// waits frame by frame until the grid is ready, recalculates the scroll panel, and resets the
    /// scroll position one frame later. onComplete is WindowInitialized on the first layout and
    /// null after expiry.
    /// </summary>
    private IEnumerator AlignWindowElements(EB.Action onComplete)
    {
        if (_config.model.SelectedCalendar != null)
        {
            yield return StartCoroutine(UpdateCalendarDisplay());
        }

        yield return null;
        FuseUIUtil.SafeReposition(_infoAligner);

        while (activeCalendarWidget != null && activeCalendarWidget.grid != null && !activeCalendarWidget.grid.isReady)
        {
            yield return null;
        }

        if (activeCalendarWidget != null && activeCalendarWidget.grid != null)
        {
            activeCalendarWidget.grid.RefreshScrollPanelDimensions();
            yield return null;
            activeCalendarWidget.grid.uiScrollView.ResetPosition();
        }

        FuseUtil.SafeInvoke(onComplete);
    }
    #endregion

    /// <summary>
    /// Runs when the timer completes. It requests fresh login rewards; if any come back, it
    /// refetches the model's calendars and redraws and realigns the view, and otherwise it only
    /// logs an error.
    /// </summary>
    private void OnExpiry()
    {
        GameLoginRewardsUtils.RequestLoginRewards(EB.SafeAction.Wrap<bool>(this, (bool hasRewards) =>
        {
            if (hasRewards)
            {
                _config.model.Refresh();
                StartCoroutine(AlignWindowElements(null));
            }
            else
            {
                EB.Debug.LogError("No rewards found in daily login screen");
                return;
            }
        }), true);
    }

    #region Calendar
    private void OnTabButtonClicked()
    {
        StartCoroutine(UpdateCalendarDisplay());
    }

    /// <summary>
    /// Redraws everything tied to the selected calendar over several frames: the timer,
    /// description, days-remaining text, category icon and widget. The chosen widget's panel is set
    /// to alpha 0 after its Setup, so the new content stays hidden until RefreshCalendarDisplay
    /// fades it in one frame later.
    /// </summary>
    private IEnumerator UpdateCalendarDisplay()
    {
        GameLoginRewardsUtils.CalendarData data = _config.model.SelectedCalendar;
        if (data == null)
        {
            UnityEngine.Debug.Log("UpdateCalendarDisplay: calendar data is null!");
            yield break;
        }

        if (_timerContainer.Instance != null)
        {
            // A stamp calendar with no days left counts down to its board's end; every other case
            // counts down to the end of the current day. Set is called only when that time is
            // positive.
            int expiryTime = GameLoginRewardsUtils.SafeGetCalendarCategory(data).Equals(GameLoginRewardsUtils.CalendarType.stamp)
                && data.daysRemaining == 0 ? data.boardData.endTimestamp : EB.Sparx.Hub.Instance.LoginRewards2Manager.endOfDayTimestamp;
            if (expiryTime > 0)
            {
                SelectTimer.Configuration tConf = new SelectTimer.Configuration();
                tConf.blinkTimeSeparator = false;
                tConf.expiryTime = expiryTime;
                tConf.showDays = true;
                // The title key depends only on days remaining, not on the category, so a
                // consecutive calendar with 0 days left also uses the resets-in title.
                tConf.title = data.daysRemaining == 0 ? "ID_UI_LOGIN_REWARDS_RESETS_IN" : "ID_UI_DAILY_LOGIN_TIMER_TITLE";
                tConf.onCompleteCallback = new EB.Action(OnExpiry);

                _timerContainer.Instance.Set(tConf);
            }
        }

        if (_calendarDescriptionLabel != null)
        {
            _calendarDescriptionLabel.text = (data.boardData != null) ? data.boardData.calendarDescription : string.Empty;
        }

        if (_calendarDaysRemainingLabel != null)
        {
            // Consecutive and stamp calendars with 0 days left show the completed key.
            // Nonconsecutive calendars, and any calendar with days left, show the formatted count.
            if (GameLoginRewardsUtils.SafeGetCalendarCategory(data).Equals(GameLoginRewardsUtils.CalendarType.consecutive) && data.daysRemaining == 0)
            {
                _calendarDaysRemainingLabel.text = "ID_UI_LOGIN_REWARDS_CALENDAR_COMPLETED";
                FuseUIUtil.SafeUpdateAnchors(_calendarTypeIcon, true);
            }
            else if (GameLoginRewardsUtils.SafeGetCalendarCategory(data).Equals(GameLoginRewardsUtils.CalendarType.stamp) && data.daysRemaining == 0)
            {
                _calendarDaysRemainingLabel.text = "ID_UI_LOGIN_REWARDS_CALENDAR_COMPLETED";
                FuseUIUtil.SafeUpdateAnchors(_calendarTypeIcon, true);
            }
            else
            {
                _calendarDaysRemainingLabel.text = EB.Localizer.Format("ID_UI_DAILY_LOGIN_DAYS_REMAINING", data.daysRemaining.ToString());
            }
        }

        yield return null;
        FuseUIUtil.SafeUpdateAnchors(_calendarTypeIcon, true);

        if (_calendarTypeIcon != null)
        {
            string iconString = string.Empty;

            // Stamp and nonconsecutive calendars use the progressive widget, and consecutive
            // calendars use the streak widget. Any other category keeps whichever widget was
            // active before. The choice is made only while _calendarTypeIcon is set.
            switch (GameLoginRewardsUtils.SafeGetCalendarCategory(data))
            {
                case GameLoginRewardsUtils.CalendarType.stamp:
                case GameLoginRewardsUtils.CalendarType.nonconsecutive:
                    iconString = "\ue960"; // circular checkmark
                    activeCalendarWidget = _progressiveCalendarWidget;
                    break;

                case GameLoginRewardsUtils.CalendarType.consecutive:
                    iconString = "\ue961"; // shooting star
                    activeCalendarWidget = _streakCalendarWidget;
                    break;
            }

            _calendarTypeIcon.text = iconString;
        }

        FuseUtil.SafeSetActive(_progressiveCalendarWidget, activeCalendarWidget == _progressiveCalendarWidget);
        FuseUtil.SafeSetActive(_streakCalendarWidget, activeCalendarWidget == _streakCalendarWidget);

        if (activeCalendarWidget != null)
        {
            // Waits every frame until the grid is ready, because Setup and the fade that follows
            // need a laid-out grid.
            while (activeCalendarWidget != null && activeCalendarWidget.grid != null && !activeCalendarWidget.grid.isReady)
            {
                yield return null;
            }

            if (activeCalendarWidget != null)
            {
                // Setup reads SelectedCalendar again rather than using data, so it gets whatever
                // selection the model holds once the wait above ends.
                activeCalendarWidget.Setup(_config.model.SelectedCalendar);

                if (activeCalendarWidget.grid != null && activeCalendarWidget.grid.uiPanel != null)
                {
                    activeCalendarWidget.grid.uiPanel.alpha = 0f;
                }

                FuseUIUtil.SafeUpdateAnchors(activeCalendarWidget.calendarContainer, true);
            }

            yield return null;
            RefreshCalendarDisplay();
        }
    }

    /// <summary>
    /// Runs only when the active grid is ready and has a panel; otherwise nothing happens and
    /// callback is not invoked. It fades the panel to 0, resets the scroll view, and fades the
    /// panel back to 1. It then plays the current-day highlight, makes the panel static again and
    /// finally invokes callback.
    /// </summary>
    public void RefreshCalendarDisplay(EB.Action callback = null)
    {
        if (activeCalendarWidget != null && activeCalendarWidget.grid != null && activeCalendarWidget.grid.isReady)
        {
            // The panel is made non-static for the fade and made static again only after the
            // highlight finishes.
            activeCalendarWidget.ToggleCalendarPanelStatic(false);

            if (activeCalendarWidget.grid.uiPanel != null)
            {
                // Blocks input during the fade; it is removed when the fade ends or stops early,
                // or when this is destroyed.
                BusyBlockerManager.Instance.AddBlocker(FuseBlockerFlag.UiAnimation, this);

                TformUIUtil.FadeOut(
                    activeCalendarWidget.grid.uiPanel,
                    activeCalendarWidget.calendarFadeDuration,
                    0f,
                    EB.SafeAction.Wrap(this, () =>
                    {
                        if (activeCalendarWidget == null || activeCalendarWidget.grid == null || activeCalendarWidget.grid.uiScrollView == null)
                        {
                            EB.Debug.LogError("[RefreshCalendarDisplay] Lost reference to active calendar widget or its Grid or UIScrollView, aborting");
                            BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.UiAnimation, this);
                            // This likely means this screen has been destroyed or the calendar has been refreshed.
                            // Err, don't break the UI flow though...
                            return;
                        }

                        activeCalendarWidget.grid.uiScrollView.ResetPosition();

                        if (activeCalendarWidget.grid.uiPanel == null)
                        {
                            EB.Debug.LogError("[RefreshCalendarDisplay] Lost reference to active calendar widget's UIPanel, aborting");
                            BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.UiAnimation, this);
                            // This likely means this screen has been destroyed or the calendar has been refreshed.
                            // Err, don't break the UI flow though...
                            return;
                        }
                        TformUIUtil.FadeIn(
                            activeCalendarWidget.grid.uiPanel,
                            activeCalendarWidget.calendarFadeDuration,
                            1f,
                            EB.SafeAction.Wrap(this, () =>
                            {
                                // The blocker is removed before the highlight plays, so input is
                                // accepted during that animation.
                                BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.UiAnimation, this);

                                // essentially, call Grid instance's method to enable all widgets rather than doing it all when FadeIn does
                                PlayCurrentDayHighlightAnimation(
                                    EB.SafeAction.Wrap(this, () =>
                                    {
                                        if (activeCalendarWidget != null)
                                        {
                                            activeCalendarWidget.ToggleCalendarPanelStatic(true);
                                        }
                                        FuseUtil.SafeInvoke(callback);
                                    }));
                            }));
                    }));
            }
        }
    }

    private void OnDestroy()
    {
        // A fade still running when the popup closes never calls back.
        BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.UiAnimation, this);
    }
    #endregion
    #region Animation Management
    /// <summary>
    /// Plays today's claimed animation only in the first-view state, and only when today's item
    /// exists, the day is not yet marked viewed, and progress is at most the number of calendar
    /// days. For example, a 7-day calendar at progress 7 plays it, while progress 8 skips it. When
    /// the animation plays, callback runs after it ends; when skipped, callback runs at once.
    /// </summary>
    private void PlayCurrentDayHighlightAnimation(EB.Action callback)
    {
        if (activeCalendarWidget != null && activeCalendarWidget.todaysCalendarItem != null && _firstTimeLoginState)
        {
            if (!_config.model.SelectedCalendar.currentDayViewed &&
                _config.model.SelectedCalendar.boardData.progress <= _config.model.SelectedCalendar.calendarDaysData.Count)
            {
                // Since the calendar anim will play, let's make sure no daymonkey lands on this calendar and runs a daymonkey animation
                // We'll let it continue after the anim is complete
                activeCalendarWidget.ToggleCalendarPanelStatic(false);

                // Marked before the animation starts, so a second call (OnIntroTransitionComplete
                // and RefreshCalendarDisplay both call this) does not replay it on the same
                // calendar data.
                _config.model.SelectedCalendar.currentDayViewed = true;

                activeCalendarWidget.todaysCalendarItem.PlayClaimedAnimation(
                    EB.SafeAction.Wrap(
                        this,
                        () =>
                        {
                            // play existing full screen animations here
                            if (GameLoginRewardsUtils.SafeGetCalendarCategory(_config.model.SelectedCalendar).Equals(GameLoginRewardsUtils.CalendarType.stamp)
                            && _config.model.SelectedCalendar.boardData.progress == _config.model.SelectedCalendar.calendarDaysData.Count)
                            {
                                // Final day of a calendar
                                PlayFullScreenAnimation("ID_UI_DAILY_LOGIN_CALENDAR_COMPLETE_CELEBRATION", null);

                                _calendarDaysRemainingLabel.text = "ID_UI_LOGIN_REWARDS_CALENDAR_COMPLETED";
                                FuseUIUtil.SafeUpdateAnchors(_calendarTypeIcon, true);
                            }
                            else if (GameLoginRewardsUtils.SafeGetCalendarCategory(_config.model.SelectedCalendar).Equals(GameLoginRewardsUtils.CalendarType.consecutive)
                            && _config.model.SelectedCalendar.daysRemaining == 0)
                            {
                                PlayFullScreenAnimation("ID_UI_DAILY_LOGIN_CALENDAR_COMPLETE_CELEBRATION", null);
                                _calendarDaysRemainingLabel.text = "ID_UI_LOGIN_REWARDS_CALENDAR_COMPLETED";
                                FuseUIUtil.SafeUpdateAnchors(_calendarTypeIcon, true);
                            }
                            else if (_config.model.SelectedCalendar.boardData.isReset)
                            {
                                // Reached only when neither completion case applies, so a
                                // completed stamp or consecutive calendar never shows the reset
                                // text, even when its board is reset.
                                PlayFullScreenAnimation("ID_UI_DAILY_LOGIN_CALENDAR_RESET", null);
                            }

                            activeCalendarWidget.ToggleCalendarPanelStatic(true);
                            FuseUtil.SafeInvoke(callback);
                        }));
                return;
            }
        }

        // Premature end to this function
        FuseUtil.SafeInvoke(callback);
    }

    /// <summary>
    /// Shows FullScreenText on this object with the given key and an empty second string. callback
    /// is passed through unchanged, and every caller here passes null.
    /// </summary>
    private void PlayFullScreenAnimation(string text, EB.Action callback)
    {
        FullScreenText.Show(
            gameObject,
            text,
            string.Empty,
            callback);
    }
    #endregion
}
