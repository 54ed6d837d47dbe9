/*
 * Opens the daily login popup as a window and builds its content at run time. The model and
 * callbacks come from InterfaceInjector, and the presentation prefab is loaded into the
 * presentation slot. The model is initialised before the callbacks and presentation receive it.
 * The window reports itself initialised only after the presentation finishes its layout, and entry
 * waits for the presentation's Setup, which settles whether the current-day highlight may play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Context to pass into the window object to initialize itself.
public class DailyLoginPopup : TFormWindow
{
    /// <summary>
    /// Show places this object in WindowInitInfo.data. When firstTimeLoginState is true, the
    /// first-view state is forced whatever the stored timestamp says.
    /// </summary>
    public class Parameters : WindowManager.WindowInitInfo
    {
        public bool firstTimeLoginState;
    }

    #region Interfaces
    public interface IDailyLoginModel
    {
        #region Properties
        int CalanderCount { get; }
        string CurrentTabId { get; }
        GameLoginRewardsUtils.CalendarData SelectedCalendar { get; }
        EB.Action OnCalendarChanged { get; set; }
        #endregion

        void Init();
        void Refresh();
        GameLoginRewardsUtils.CalendarData GetCalendarAt(int index);
        string GetPresentationPrefabPath();
        void SetCurrentCalendar(string calendarName);
    }

    //  Send when callbacks is related to model 
    public interface IDailyLoginCallbacks
    {
        void Init(TFormWindow window, IDailyLoginModel model);
        void OnTabClicked(string tabId);
        void OnInfoClicked(GameObject go);
        void OnClose(GameObject go);
    }
    #endregion

    private IDailyLoginModel _model;
    private IDailyLoginCallbacks _callbacks;
    private DailyLoginPresentation _presentation;

    #region Open calendar
    /// <summary>
    /// Returns without opening while the login rewards boards are not yet loaded, so cb is not
    /// called in that case.
    /// </summary>
    public static void Show(Parameters config, EB.Action<WindowManager.WindowInfo> cb = null)
    {
        if (EB.Sparx.Hub.Instance.LoginRewards2Manager.Boards == null)
        {
            // Clicking on the daily login calendar icon from within the
            // daily login scene, before the result from the calendar query
            // has returned can cause the daily login popup to close and properly
            // reopen.

            // Just return to prevent double open.
            return;
        }

        WindowManager.Instance.Open(RobotsWindowLayer.Popup, "DailyLoginPopup", new WindowManager.WindowInitInfo() { data = config },
                cb, false, false);
    }
    #endregion

    #region TroopListPopup life-cycle
    protected override void CacheReferences()
    {
        // Both are resolved before base.CacheReferences, so they are set before
        // DoWindowInitialization uses them.
        _model = InterfaceInjector.Get<IDailyLoginModel>();
        _callbacks = InterfaceInjector.Get<IDailyLoginCallbacks>();

        base.CacheReferences();
    }

    protected override IEnumerator DoWindowInitialization()
    {
        if (_presentationSCI == null)
        {
            EB.Debug.LogError("DailyLoginScreen ? > PresentationSCI is missing");
            yield break;
        }

        yield return EB.Coroutines.Run(
            this,
            EB.UIUtils.CreatePresentationSCI(
                _model.GetPresentationPrefabPath(),
                _presentationSCI,
                typeof(DailyLoginPresentation)));

        _presentation = EB.Util.FindComponent<DailyLoginPresentation>(_presentationSCI.gameObject);
        if (_presentation == null)
        {
            EB.Debug.LogError("DailyLoginScreen > DoWindowInitialization > missing Presentation.");
            yield break;
        }

        // Init fetches the calendars, so it must run before the presentation reads the model to
        // build its tabs.
        _model.Init();
        _callbacks.Init(this, _model);

        // If the init data holds anything other than a Parameters object, the window falls back to
        // the first-view state.
        Parameters windowParams = windowInfo.initData.data as Parameters;
        DailyLoginPresentation.Parameters loginParams = new DailyLoginPresentation.Parameters()
        {
            model = _model,
            callbacks = _callbacks,
            firstTimeLoginState = (windowParams != null) ? windowParams.firstTimeLoginState : true
        };

        // WindowInitialized fires only at the end of the presentation's alignment pass, so the
        // window stays uninitialised until the first calendar is laid out.
        _presentation.Init(loginParams,
            WindowInitialized);
    }

    protected override void WindowEnter(bool isFirstEntry)
    {
        _presentation.Setup(EB.SafeAction.Wrap(this,
            () =>
            {
                base.WindowEnter(isFirstEntry);
            }));
    }

    protected override void OnIntroTransitionComplete()
    {
        _presentation.OnIntroTransitionComplete();

        base.OnIntroTransitionComplete();
    }
    #endregion
}
