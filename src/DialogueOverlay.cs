/// <summary>
/// Declares a class with no members, so it holds no state and has no behaviour.
/// </summary>
public class DialogueOverlay
{
}
