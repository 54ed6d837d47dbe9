/// <summary>
/// Battle group selection model: Initialize from parameters and TearDown to finish. In between it
/// answers queries on validity, quest connection, participation and AVE or AVA mode, and gets or
/// sets the active quest.
/// </summary>
public interface IAVEBattleGroupSelectionModel
{
    bool IsValid();
    bool IsQuestConnected();
    bool IsQuestDataValid();
    bool IsParticicpatingInActiveQuest();
    bool IsLocalUserValid();
    bool IsAVEorIsAVA();
    bool IsAVE();
    bool IsAVA();
    void SetActiveQuest(Quests.ActiveQuest newActiveQuest);
    Quests.Summary GetQuestSummary();
    Quests.ActiveQuest GetActiveQuest();
    void Initialize(AVEBattlegroupSelection.Parameters parameters);
    void TearDown();
}
