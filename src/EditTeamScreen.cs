/// <summary>
/// Holds only a nested Parameters class, which carries no fields.
/// </summary>
public class EditTeamScreen
{
    public class Parameters
    {
    }
}
