using UnityEngine;

/// <summary>
/// The game's start, on the first scene: it creates the hub with its managers, connects it to the
/// game's server, creates the UI root with its camera and the window manager, and once the player
/// is logged in opens the top bar overlay.
/// </summary>
public class GameStart : MonoBehaviour
{
    private const int UILayer = 5;

    private EB.Sparx.Hub _hub;

    void Awake()
    {
        _hub = new EB.Sparx.Hub(new EB.Sparx.Config());

        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.layer = UILayer;
        uiRoot.AddComponent<Camera>().cullingMask = 1 << UILayer;
        uiRoot.AddComponent<UICamera>();
        uiRoot.AddComponent<WindowManager>();
    }

    void Start()
    {
        _hub.Connect();
        if (_hub.LoginManager.State == EB.Sparx.SubSystemState.Connected)
        {
            SOLTALIX.UI.TopBar.FuseTopBarOverlay.Binding.payoutLayer = RobotsWindowLayer.Screen;
            WindowManager.Instance.Open(FuseWindowLayer.Overlay, "FuseTopBarOverlay");
        }
        // The server awards calendar prizes at the day's first login; that login shows the calendar.
        if (GameLoginRewardsUtils.FetchAwardedCalendars().Count > 0)
        {
            DailyLoginPopup.Show(new DailyLoginPopup.Parameters() { firstTimeLoginState = true });
        }
    }

    void OnDestroy()
    {
        _hub.Dispose();
    }
}
