/// <summary>
/// A serializable link to a shared component instance, seen through its ScrollingTabBar.
/// </summary>
[System.Serializable]
public class ScrollingTabBarSharedComponent : SharedComponentReference<ScrollingTabBar>
{
}
