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

    /// <summary>
    /// Whether the window the object is in shows mirrored: the language reads right to left and
    /// the window lets itself be flipped.
    /// </summary>
    public static bool IsWindowFlipped(GameObject go)
    {
        Window window = EB.Util.FindComponentUpwards<Window>(go);
        return window != null && EB.Localizer.CurrentLanguageIsRightToLeft() && window.IsRtLFlipEnabled();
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

    public static IEnumerator WaitForTween(TweenAlpha tween, EB.Action onComplete)
    {
        while (tween != null && tween.enabled)
        {
            yield return null;
        }
        FuseUtil.SafeInvoke(onComplete);
    }
}
