/// <summary>
/// The popup that tells what an arena asks of the player. Only its callbacks' declaration names it.
/// </summary>
public class ArenaRequirementsPopup
{
}
