using UnityEngine;

/// <summary>
/// An item of a dynamic scroll view: it tells its size, and whether it is expanded or animating.
/// </summary>
public abstract class DynamicScrollSizeWidget : MonoBehaviour
{
    public abstract bool IsExpanded();
    public abstract int GetWidgetWidth();
    public abstract int GetWidgetHeight();
    public abstract float GetInterpolatedWidth(float percent);
    public abstract float GetInterpolatedHeight(float percent);
    public abstract bool IsAnimating();
    public abstract void FinishAnimating();
    public abstract void ToggleExpanded(bool expand);
}
