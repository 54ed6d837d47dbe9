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

    private static IEnumerator WaitForInstance(SharedComponentInstance sci, EB.Action onLoaded)
    {
        yield return EB.UIUtils.WaitForPresentation(sci);
        FuseUtil.SafeInvoke(onLoaded);
    }
}
