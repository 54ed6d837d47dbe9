using System.Collections;

public static class GameUtil
{
    /// <summary>
    /// Calls onLoaded once the shared component has made its instance, while the owner lives.
    /// </summary>
    public static void InitializeSharedComponent(UnityEngine.MonoBehaviour owner, SharedComponentInstance sci, EB.Action onLoaded)
    {
        owner.StartCoroutine(WaitForInstance(sci, onLoaded));
    }

    /// <summary>
    /// The action with its first argument given now: it takes the second, while the owner lives.
    /// </summary>
    public static EB.Action<T2> ApplyPartial<T1, T2>(UnityEngine.Object owner, System.Action<T1, T2> action, T1 arg1)
    {
        return EB.SafeAction.Wrap<T2>(owner, arg2 => action(arg1, arg2));
    }

    private static IEnumerator WaitForInstance(SharedComponentInstance sci, EB.Action onLoaded)
    {
        yield return EB.UIUtils.WaitForPresentation(sci);
        FuseUtil.SafeInvoke(onLoaded);
    }
}
