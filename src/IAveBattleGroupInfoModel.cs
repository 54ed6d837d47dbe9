/*
 * Battle group info model: Init with a quest and a nullable node filter, then query players, hero
 * data and max team size; Teardown ends use.
 */
using System.Collections.Generic;

public interface IAveBattleGroupInfoModel
{
    string GetPresentationPrefabPath();

    void Init(Quests.ActiveQuest quest, int? nodeFilter);
    Quests.ActiveQuest GetCurrentActiveQuest();
    int? GetCurrentNodeFilter();
    List<PlayerAVEStatusContainer> GetCurrentAveBattleGroupPlayers(int? filteredNode = null);
    HeroData GetHeroDataFromQuestHero(Legacy.QuestUserHero questUserHero);
    HeroData GetHeroData(string blueprintID);
    int GetMaxTeamSize();
    void Teardown();
}
