using System.Collections;
using UnityEngine;

/// <summary>
/// Null-safe shortcuts: each does nothing (or answers false) for a missing callback, object or
/// collection.
/// </summary>
public static class FuseUtil
{
    public static void SafeInvoke(this EB.Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void SafeInvoke<T>(EB.Action<T> action, T arg)
    {
        if (action != null)
        {
            action(arg);
        }
    }

    public static void SafeInvoke<T1, T2, T3>(EB.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        if (action != null)
        {
            action(arg1, arg2, arg3);
        }
    }

    public static bool IsNullOrEmpty(ICollection collection)
    {
        return collection == null || collection.Count == 0;
    }

    public static void SafeSetActive(this GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public static void SafeSetActive(this Component component, bool active)
    {
        if (component != null)
        {
            component.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// The first T on the object or below it (EB.Util.FindComponent).
    /// </summary>
    public static T FindComponent<T>(this GameObject go) where T : class
    {
        return EB.Util.FindComponent<T>(go);
    }

    /// <summary>
    /// The first T on the object or one of its parents.
    /// </summary>
    public static T FindComponentUpwards<T>(this GameObject go) where T : class
    {
        return EB.Util.FindComponentUpwards<T>(go);
    }

    /// <summary>
    /// Shows or hides the place where the shared component is shown.
    /// </summary>
    public static void SafeSetActive<T>(SharedComponentReference<T> reference, bool active) where T : Component
    {
        if (reference != null)
        {
            SafeSetActive(reference.SharedComponent, active);
        }
    }

    public static bool SafeIsActive(GameObject go)
    {
        return go != null && go.activeSelf;
    }

    public static bool SafeIsActive(Component component)
    {
        return component != null && component.gameObject.activeSelf;
    }

    /// <summary>
    /// The text may be a string id: one with an entry in the strings table shows its text.
    /// </summary>
    public static void SafeSetText(this UILabel label, string text)
    {
        if (label != null)
        {
            label.text = EB.Localizer.GetString(text);
        }
    }

    public static void SafeSetColor(this UIWidget widget, Color color)
    {
        if (widget != null)
        {
            widget.color = color;
        }
    }

    public static void SafeEnabled(Behaviour behaviour, bool enabled)
    {
        if (behaviour != null)
        {
            behaviour.enabled = enabled;
        }
    }
}
