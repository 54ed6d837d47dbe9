/// <summary>
/// The numbers that float up from a hit fighter.
/// </summary>
public class HudFloatingText
{
    /// <summary>
    /// Whether floating texts are kept inside the screen; a cinematic lets them leave it.
    /// </summary>
    public static bool ConstrainPositionOnScreen = true;
}
