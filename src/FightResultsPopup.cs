/// <summary>
/// Nests FightResultsData and Parameters, two classes that carry no fields.
/// </summary>
public class FightResultsPopup
{
    public class FightResultsData
    {
    }

    public class Parameters
    {
    }
}
