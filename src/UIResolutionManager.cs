using UnityEngine;

/// <summary>
/// What the UI knows of the screen it is drawn on.
/// </summary>
public class UIResolutionManager
{
    public static UIResolutionManager Instance { get; } = new UIResolutionManager();

    /// <summary>
    /// Width over height.
    /// </summary>
    public float GetAspectRatio()
    {
        return (float)Screen.width / Screen.height;
    }
}
