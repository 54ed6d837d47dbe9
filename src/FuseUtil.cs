using System.Collections;
using UnityEngine;

/// <summary>
/// Null-safe shortcuts: each does nothing (or answers false) for a missing callback, object or
/// collection.
/// </summary>
public static class FuseUtil
{
    public static void SafeInvoke(EB.Action action)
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

    public static bool IsNullOrEmpty(ICollection collection)
    {
        return collection == null || collection.Count == 0;
    }
}
