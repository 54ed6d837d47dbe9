/// <summary>
/// An achievement as a list shows it; the arena rewards popup takes its display mode.
/// </summary>
public class AchievementItem
{
    public enum DisplayMode
    {
        Default
    }
}
