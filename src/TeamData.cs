/// <summary>
/// An empty class with no fields or members of its own.
/// </summary>
public class TeamData
{
}
