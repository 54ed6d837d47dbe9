/// <summary>
/// A class whose only member is an empty nested Parameters class.
/// </summary>
public class AveResultsScreen
{
    public class Parameters
    {
    }
}
