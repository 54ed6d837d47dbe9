using UnityEngine;

/// <summary>
/// Makes its object a button: a touch runs the click action set by SetOnClickEvent, then the
/// listeners added to EventListener.onClick. A disabled handler, or any touch while the busy
/// blocker is up, does nothing.
/// </summary>
public class BasicInputHandler : MonoBehaviour
{
    public class Listener
    {
        public EB.Action<GameObject> onClick;
    }

    private readonly Listener _eventListener = new Listener();
    private EB.Action<GameObject> _onClick;
    private bool _enabled = true;

    public Listener EventListener
    {
        get { return _eventListener; }
    }

    public void SetOnClickEvent(EB.Action<GameObject> onClick)
    {
        _onClick = onClick;
    }

    public void SetOnClickEvent(EB.Action onClick)
    {
        _onClick = onClick != null ? (go) => onClick() : (EB.Action<GameObject>)null;
    }

    /// <summary>
    /// Unless showState is false, the button's look (its UIButton) shows the state too.
    /// </summary>
    public void SetEnabled(bool enable, bool? showState = null)
    {
        _enabled = enable;
        UIButton button = GetComponent<UIButton>();
        if (button != null && showState != false)
        {
            button.isEnabled = enable;
        }
    }

    void OnClick()
    {
        if (!_enabled || BusyBlockerManager.Instance.IsBlocked)
        {
            return;
        }
        FuseUtil.SafeInvoke(_onClick, gameObject);
        FuseUtil.SafeInvoke(_eventListener.onClick, gameObject);
    }
}

public class TFormInputHandler : BasicInputHandler
{
}
