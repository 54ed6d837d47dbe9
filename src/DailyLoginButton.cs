/*
 * Shows or hides a menu button that opens the daily login popup. The button starts hidden. Setup
 * does nothing while a first-time flow exists; otherwise it waits each frame until the menu bar
 * has opened and no loading screen is up, then requests login rewards. The container is shown only
 * when rewards exist and Setup allowed showing.
 */
using System.Collections;
using UnityEngine;

public class DailyLoginButton : MonoBehaviour
{
    [SerializeField] private GameObject _container = null;
    [SerializeField] private TformButtonSharedComponent _button = null;

    /// <summary>
    /// Set by Setup and read later inside the rewards callback, so a later Setup call changes the
    /// outcome.
    /// </summary>
    private bool _showIfCalendarsExits = false;

    private void Awake ()
    {
        Show(false);
    }

    public void Setup(bool showIfCalendarsExist = true)
    {
        // Make sure we hide the daily login button until the FTE flow is finished
        if (FlowManager.Instance.FTEFlow == null)
        {
            _showIfCalendarsExits = showIfCalendarsExist;
            EB.Coroutines.Run(WaitForLoad(RequestRewards));
        }
    }

    private IEnumerator WaitForLoad(EB.Action onLoaded)
    {
        // Polls once per frame with no time limit.
        while (TransformersMenuBar.Instance == null || !TransformersMenuBar.Instance.HasBeenOpened || WindowManager.Instance.IsLoadingScreenOpen())
        {
            yield return null;
        }

        onLoaded();
    }

    private void RequestRewards()
    {
        // Make sure we're not on the Transformers Login Screen, and verify we aren't locked out of this button
        if (WindowManager.Instance.Peek(RobotsWindowLayer.Screen).name == "TransformersHomeScreen" && !LevelLockManager.Instance.IsLocked("dailyLoginButton"))
        {
            GameLoginRewardsUtils.RequestLoginRewards(EB.SafeAction.Wrap(this, (bool hasRewards) =>
            {
                // Both must hold: with rewards present, Setup(false) still keeps the button
                // hidden.
                Show(hasRewards && _showIfCalendarsExits);
            }), false);
        }
    }

    private void Show (bool show)
    {
        _container.SetActive(show);

        if (show)
        {
            // The click handler is attached in the completion callback, after the shared component
            // has been initialized.
            GameUtil.InitializeSharedComponent(this, _button.SharedComponent, EB.SafeAction.Wrap(this, () =>
            {
                _button.Instance.SetOnClickEvent(OnDailyClicked);
            }));
        }
    }

    private void OnDailyClicked (GameObject go)
    {
        DailyLoginPopup.Parameters parameters = new DailyLoginPopup.Parameters();
        // Opens the popup in its non-first-time login state.
        parameters.firstTimeLoginState = false;

        DailyLoginPopup.Show(parameters, null);
    }
}
