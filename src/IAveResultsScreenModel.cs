/*
 * AvE results model: Initialize with the controller and RefreshModel with parameters. Callers then
 * read the quest name, plus users and rewards, either in total or per battle group index.
 */
using System.Collections.Generic;
using EB.Sparx;
using Quests;

public interface IAveResultsScreenModel
{
    string GetPresentationPrefabPath();

    void Initialize(AveResultsScreen controller);
    void RefreshModel(AveResultsScreen.Parameters config);

    string GetQuestFriendlyName();

    List<EventsEvent.CompetitorContribution> GetUsers(bool showAll = false);
    List<EventsEvent.CompetitorContribution> GetUsersForBattleGroup(int index);

    List<RedeemerItem> GetTotalRewards();
    List<RedeemerItem> GetRewardsForBattleGroup(int index);
}
