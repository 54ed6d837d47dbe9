/// <summary>
/// An empty class with no fields or methods, so instances carry no state.
/// </summary>
public class PlayerAVEStatusContainer
{
}
