/*
 * Turns the daily login view's button events into actions. A tab click selects that calendar on
 * the model, the info button opens a template popup with a fixed header and content path, and
 * close shuts the window. Init must run first, because the handlers use the stored window or
 * model.
 */
using UnityEngine;

[InjectorClass("default")]
public class DailyLoginCallbacks : DailyLoginPopup.IDailyLoginCallbacks
{
    private TFormWindow _window;
    private DailyLoginPopup.IDailyLoginModel _model;

    public void Init(TFormWindow window, DailyLoginPopup.IDailyLoginModel model)
    {
        _window = window;
        _model = model;
    }

    public void OnTabClicked(string tabId)
    {
        _model.SetCurrentCalendar(tabId);
    }

    public void OnInfoClicked(GameObject go)
    {
        TemplatePopup.TemplatePopupParams templateParams = new TemplatePopup.TemplatePopupParams();
        templateParams.headerString = "ID_UI_DAILY_LOGIN_INFO_TITLE";
        templateParams.templateContentsPath = "UI/Popups/TemplatePopups/DailyLoginInfo";
        WindowManager.Instance.Open(FuseWindowLayer.Popup, "TemplatePopup", new WindowManager.WindowInitInfo() { data = templateParams });
    }

    public void OnClose(GameObject go)
    {
        _window.CloseWindow();
    }
}
