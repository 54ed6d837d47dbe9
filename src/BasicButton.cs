/// <summary>
/// A plain button: it takes touches as its input handler does.
/// </summary>
public class BasicButton : BasicInputHandler
{
}
