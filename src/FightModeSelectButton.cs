/// <summary>
/// Holds only IFightModeButtonData, an interface that requires no members.
/// </summary>
public class FightModeSelectButton
{
    public interface IFightModeButtonData
    {
    }
}
