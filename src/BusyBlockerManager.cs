using System.Collections.Generic;

public enum FuseBlockerFlag
{
    UiAnimation,
    BlockingCommunication,
    Transitions
}

/// <summary>
/// Holds the reasons the UI is busy (an animation, a server call...); while any is held, buttons
/// take no touches. Each AddBlocker is undone by one RemoveBlocker with the same flag and owner.
/// </summary>
public class BusyBlockerManager
{
    private static BusyBlockerManager _instance;

    public static BusyBlockerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BusyBlockerManager();
            }
            return _instance;
        }
    }

    private readonly List<KeyValuePair<FuseBlockerFlag, object>> _blockers = new List<KeyValuePair<FuseBlockerFlag, object>>();

    public bool IsBlocked
    {
        get { return _blockers.Count > 0; }
    }

    public void AddBlocker(FuseBlockerFlag flag, object owner = null)
    {
        _blockers.Add(new KeyValuePair<FuseBlockerFlag, object>(flag, owner));
    }

    public void RemoveBlocker(FuseBlockerFlag flag, object owner = null)
    {
        _blockers.Remove(new KeyValuePair<FuseBlockerFlag, object>(flag, owner));
    }
}

/// <summary>
/// Holds a blocker from now until the wrapped callback runs; the callback itself runs only while
/// its owner lives (any time when there is no owner).
/// </summary>
public static class BlockingUiAction
{
    public static EB.Action Wrap(UnityEngine.MonoBehaviour owner, FuseBlockerFlag flag, EB.Action action)
    {
        BusyBlockerManager.Instance.AddBlocker(flag, owner);
        return () =>
        {
            BusyBlockerManager.Instance.RemoveBlocker(flag, owner);
            if (action != null && (ReferenceEquals(owner, null) || owner != null))
            {
                action();
            }
        };
    }

    public static EB.Action<T1, T2> Wrap<T1, T2>(UnityEngine.MonoBehaviour owner, FuseBlockerFlag flag, EB.Action<T1, T2> action)
    {
        BusyBlockerManager.Instance.AddBlocker(flag, owner);
        return (a, b) =>
        {
            BusyBlockerManager.Instance.RemoveBlocker(flag, owner);
            if (action != null && (ReferenceEquals(owner, null) || owner != null))
            {
                action(a, b);
            }
        };
    }
}
