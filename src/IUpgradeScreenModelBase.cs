/*
 * Contract for the model behind an actor upgrade screen, grouped by region: hero list and
 * initialisation, listing and selecting upgrade and forge items, values for the actor display with
 * its level, XP and forge progress bars, tab state, and the upgrade, evolve and forge actions with
 * their costs and selection limits. Init, PerformUpgradeCall, PerformEvolveCall and Forge hand
 * back their results through callbacks rather than return values, so callers continue inside those
 * callbacks. The upgrade and forge actions report the resulting HeroData together with a list of
 * RedeemerItem.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.UI;
using EB.Sparx;
using System.Collections;
using UnityEngine;



public interface IUpgradeScreenModelBase {
    #region hero
    List<HeroData> SortedHeroes { get; }

    bool IsRareBotSelected();
    /// <summary>
    /// Receives the screen's configuration and signals that setup is complete through the callback
    /// instead of a return value.
    /// </summary>
    void Init(UpgradeActorScreen.DataConfig data, EB.Action completed);
    #endregion

    #region general upgrades
    /// <summary>
    /// Both lists are untyped IList built from the same sort and filter parameters, so callers must
    /// know the element type to read them.
    /// </summary>
    IList GetUpgradeItems(BCGHelper.SortFilterParams sortFilterParams);
    IList GetForgeItems(BCGHelper.SortFilterParams sortFilterParams);
    bool ItemClicked(IGridItem tile);
    bool IsTileSelected(IGridItem tile);
    bool CanForge { get; }
    int MinimumEntities { get; }
    #endregion

    #region actor display
    HeroData GetActor();
    Vector3 GetActorScale(GameObject actor);
    bool IsActorMaxed();
    int GetStartingState();
    bool CanMoveNext();
    bool CanMovePrevious();
    string GetPreviousActor();
    string GetNextActor();
    /// <summary>
    /// Current upgrade bar progress
    /// </summary>
    float GetCurrentUpgradeProgress();
    /// <summary>
    /// Gets the current actor level 
    /// </summary>
    int GetCurrentLevel();
    /// <summary>
    /// Upgrade counterpart of GetNewForgeLevel; compare it with GetCurrentLevel to see whether the
    /// level changes.
    /// </summary>
    int GetNewLevel();
    float GetNewUpgradeProgress();
    /// <summary>
    /// New Forge level if upgraded 
    /// </summary>
    int GetNewForgeLevel();
    /// <summary>
    /// Current forge levle
    /// </summary>
    int GetCurrentForgeLevel();
    /// <summary>
    /// New progress as is the new bar
    /// </summary>
    float GetNewForgeProgress();
    /// <summary>
    /// Forge counterpart of GetCurrentUpgradeProgress.
    /// </summary>
    float GetCurrentForgeProgress();
    bool IsActorForgeMaxed();
    /// <summary>
    /// Is the button available and active or not
    /// </summary>
    bool IsActionButtonActive();
    string GetUpgradeAlert();
    /// <summary>
    /// Current Max Xp for stats
    /// </summary>
    int GetCurrentMaxXp();
    /// <summary>
    /// Paired with GetCurrentMaxXp; GetCurrentForgeMaxXp and GetCurrentForgeXP form the matching
    /// forge pair.
    /// </summary>
    int GetCurrentXP();
    int GetCurrentForgeMaxXp();
    int GetCurrentForgeXP();
    EB.Sparx.Id GetOwnerId();
    bool IsMaxSelected();
    string GetProgressBarDisplayPath();

    float GetActorDistance(GameObject _actor);

    int GetMaxLevel();
    #endregion

    #region state
    /// <summary>
    /// Returns the tab state as a string; SetUpgradeState takes the same kind of string to switch
    /// tabs.
    /// </summary>
    string ReturnScreenState();
    void SetUpgradeState(string tabState);
    #endregion

    #region behaviour
    /// <summary>
    /// Cost of the current action as a list of RedeemerItem.
    /// </summary>
    List<EB.Sparx.RedeemerItem> GetActionCost();
    bool IsActorMaxedForState();
    bool HasISO();
    bool HasISOInStash();
    /// <summary>
    /// Both calls deliver the resulting HeroData and RedeemerItem list through the callback; the
    /// evolve signature spells out the same types fully qualified.
    /// </summary>
    void PerformUpgradeCall(EB.Action<HeroData, List<RedeemerItem>> onComplete);
    void PerformEvolveCall(EB.Action<HeroData, System.Collections.Generic.List<EB.Sparx.RedeemerItem>> action);
    void RefreshISO();
    void SelectMaxISO(List<IGridItem> list);
    bool HasXPChanged(HeroData oldActor);
    HeroData GetLevelledActor();
    bool CanUseMaxSelect();
    /// <summary>
    /// Why is max hidden or disabled
    /// </summary>
    string GetDisabledMaxButtonCause();
    void RegisterUpgradeCallback(EB.Action<bool> callback);
    bool HasISOSelected();

    int GetISOInStash();

    bool IsISOOver();

    int GetISOOverAmount();

    bool IsBot();
    void UpdateBluePrints();
    string GetPresentationPrefabPath();
    bool CanConsumeHero(string blueprintId);
    bool IsMinimumEntitiesReached();
    bool IsSelectionResultMaxedOut();
    int GetMaxForgeLevel();
    int GetNumSelected();
    void ClearSelected();
    /// <summary>
    /// Forge action, with the same callback shape as PerformUpgradeCall.
    /// </summary>
    void Forge(EB.Action<HeroData, List<RedeemerItem>> callback);
    bool IsForgeLocked();
    #endregion
}
