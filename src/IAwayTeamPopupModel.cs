/*
 * Model for an away team missions popup. InitState and ObjectiveSet are read-only, while
 * OnDataUpdated and OnError are settable actions. Methods cover building XP, claiming or
 * cancelling missions, mission refreshes and Disconnect.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.UI.Objectives;
using EB.Sparx;

public interface IAwayTeamPopupModel
{
    ObjectivesModel.ModelState InitState { get; }
    ObjectiveSet ObjectiveSet { get; }
    EB.Action OnDataUpdated { get; set; }
    EB.Action OnError { get; set; }

    // Secondary fields
	void Init();
	GameStoreInventoryItem GetRefreshCost();

    // Mission progress
	long GetCurrentBuildingXP();
    long GetRequiredBuildingXP();
	void ClaimMission(AwayMission mission, EB.Action<CompletedObjectiveResult> completed);
	void CancelMission(AwayMission mission, EB.Action<CompletedObjectiveResult> completed);

    // Refreshing the missions
	void RefreshMissions();
	bool RequiresRefresh();
	/// <summary>
	/// Buys a refresh from a pricing and quantity; the callback receives a string and a list of
	/// items.
	/// </summary>
	void PurchaseRefresh(GameStorePricing pricing, int quantity, EB.Action<string, List<RedeemerItem>> completed);
    
    // Presentation
    string GetPresentationPrefabPath();

    void Disconnect();
}
