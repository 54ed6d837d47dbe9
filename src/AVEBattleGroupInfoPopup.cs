/// <summary>
/// A class whose only member is the nested AVEBattleGroupDisplayMode enum, which has no values.
/// </summary>
public class AVEBattleGroupInfoPopup
{
    public enum AVEBattleGroupDisplayMode
    {
    }
}
