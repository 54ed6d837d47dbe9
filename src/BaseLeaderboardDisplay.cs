/// <summary>
/// A class whose only member is an empty nested Parameters class.
/// </summary>
public class BaseLeaderboardDisplay
{
    public class Parameters
    {
    }
}
