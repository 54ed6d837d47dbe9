/// <summary>
/// The top bar's look. The server tunes when it shows (Tuning.TopBarDisplayMode).
/// </summary>
public class TransformersTopBarPresentation
{
    public enum TopBarDisplayModes
    {
        Default,
        AlwaysShowOnMOTDandBase
    }
}
