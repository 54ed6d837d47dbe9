using System.Collections;
using System.Collections.Generic;

// Context to pass into the window object to initialize itself.
public class DailyRewardPopup : TFormWindow
{
    public class Parameters
    {
        public LoginRewardsRow.Data rowData;
        public string calendarType;
    }

    public static string PresentationPrefabPath = "UI/Popups/DailyRewardPresentation";

    private DailyRewardPresentation _presentation;

    #region Open calendar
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

        WindowManager.Instance.Open(RobotsWindowLayer.Popup, "DailyRewardPopup", new WindowManager.WindowInitInfo() { data = config },
                cb, false, false);
    }
    #endregion

    #region TroopListPopup life-cycle
    protected override IEnumerator DoWindowInitialization()
    {
        if (_presentationSCI == null)
        {
            EB.Debug.LogError("DailyRewardPopup ? > PresentationSCI is missing");
            yield break;
        }

        yield return EB.Coroutines.Run(
            this,
            EB.UIUtils.CreatePresentationSCI(
                PresentationPrefabPath,
                _presentationSCI,
                typeof(DailyRewardPresentation)));

        _presentation = EB.Util.FindComponent<DailyRewardPresentation>(_presentationSCI.gameObject);
        if (_presentation == null)
        {
            EB.Debug.LogError("DailyRewardPopup > DoWindowInitialization > missing Presentation.");
            yield break;
        }

        WindowInitialized();
    }

    protected override void WindowEnter(bool isFirstEntry)
    {
        // Show puts the parameters in initData.data.
        Parameters windowParams = windowInfo.initData.data as Parameters;

        _presentation.Init(windowParams,
            EB.SafeAction.Wrap(this,
            () =>
            {
                base.WindowEnter(isFirstEntry);
            }),
            new EB.Action(Close)
        );
    }

    protected void Close()
    {
        // The reward row is destroyed before the window closes.
        _presentation.OnClose();
        base.CloseWindow();
    }   
    #endregion
}
