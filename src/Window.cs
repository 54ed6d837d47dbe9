using UnityEngine;

/// <summary>
/// Base of every window. The window manager opens it and calls SetupWindow; the window reports
/// WindowReady, is entered (WindowEnter) and plays its intro transition ("In" on its UITransition),
/// then OnIntroTransitionComplete. CloseWindow plays "Out", tears the window down and destroys it.
/// </summary>
public class Window : MonoBehaviour
{
    public enum State
    {
        CLOSED,
        OPENING,
        OPEN,
        CLOSING
    }

    public State state { get; private set; }

    public WindowManager.WindowInfo windowInfo { get; private set; }

    public WindowManager windowManager { get; private set; }

    [SerializeField]
    private bool _rtlFlipEnabled = true;

    /// <summary>
    /// Whether the window is mirrored for a language that reads right to left.
    /// </summary>
    public bool IsRtLFlipEnabled()
    {
        return _rtlFlipEnabled;
    }

    public void OpenWindow(WindowManager manager, WindowManager.WindowInfo info)
    {
        windowManager = manager;
        windowInfo = info;
        state = State.OPENING;
        SetupWindow();
    }

    protected virtual void SetupWindow()
    {
        WindowReady();
    }

    protected virtual void WindowReady()
    {
        WindowEnter(true);
    }

    protected virtual void WindowEnter(bool isFirstEntry)
    {
        PlayTransition("In", OnIntroTransitionComplete);
    }

    protected virtual void OnIntroTransitionComplete()
    {
        state = State.OPEN;
    }

    public void CloseWindow()
    {
        CloseWindow(null);
    }

    /// <summary>
    /// The close data goes back to the opener as the initData of the info its callback gets.
    /// </summary>
    public void CloseWindow(WindowManager.WindowInitInfo closeData)
    {
        if (state == State.CLOSING || state == State.CLOSED)
        {
            return;
        }
        state = State.CLOSING;
        if (closeData != null)
        {
            windowInfo.initData = closeData;
        }
        PlayTransition("Out", () =>
        {
            TeardownWindow();
            state = State.CLOSED;
            windowManager.OnWindowClosed(windowInfo);
            Destroy(gameObject);
        });
    }

    protected virtual void TeardownWindow()
    {
    }

    private void PlayTransition(string name, EB.Action onComplete)
    {
        UITransition transition = GetComponent<UITransition>();
        UITransition.Transition play = transition != null ? transition.GetTransition(name) : null;
        if (play != null)
        {
            play.Play(onComplete);
        }
        else
        {
            onComplete();
        }
    }
}
