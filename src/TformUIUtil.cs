using System.Collections;
using UnityEngine;

public static class TformUIUtil
{
    /// <summary>
    /// Sets the click action of the button (BasicInputHandler) on or under the object.
    /// </summary>
    public static void SetButtonOnClickEvent(GameObject button, EB.Action<GameObject> onClick)
    {
        SafeSetOnClickEvent(EB.Util.FindComponent<BasicInputHandler>(button), onClick);
    }

    public static void SafeSetOnClickEvent(BasicInputHandler handler, EB.Action<GameObject> onClick)
    {
        if (handler != null)
        {
            handler.SetOnClickEvent(onClick);
        }
    }

    public static void FadeIn(UIPanel panel, float duration, float alpha, EB.Action onComplete)
    {
        Fade(panel, duration, alpha, onComplete);
    }

    public static void FadeOut(UIPanel panel, float duration, float alpha, EB.Action onComplete)
    {
        Fade(panel, duration, alpha, onComplete);
    }

    /// <summary>
    /// Tweens the panel's alpha to the given one, then calls back.
    /// </summary>
    private static void Fade(UIPanel panel, float duration, float alpha, EB.Action onComplete)
    {
        TweenAlpha tween = TweenAlpha.Begin(panel.gameObject, duration, alpha);
        EB.Coroutines.Run(WaitForTween(tween, onComplete));
    }

    private static IEnumerator WaitForTween(TweenAlpha tween, EB.Action onComplete)
    {
        while (tween != null && tween.enabled)
        {
            yield return null;
        }
        FuseUtil.SafeInvoke(onComplete);
    }
}
