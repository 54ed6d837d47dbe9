/// <summary>
/// Init fills FightResults from parameters; the Is methods classify the quest type.
/// </summary>
public interface IFightResultsPopupModel
{
    // Properties
    string GetPresentationPrefabPath();
    FightResultsPopup.FightResultsData FightResults { get; }

    // Methods
    void Init(FightResultsPopup.Parameters parameters);

    ArenaEvent GetArena();
    
    // Check if quest is PVP
    bool IsPVP();
    
    // Check if quest is PVP Raid
    bool IsPVPRaid();
    
    // Check if quest is AVE
    bool IsAVE();
}
