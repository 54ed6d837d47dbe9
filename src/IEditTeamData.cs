/*
 * Model for the team editing screen, set up by Init from the screen parameters. It exposes the
 * team, hero lists, quest summary, map and PvP cost. It also adds, removes, swaps, sorts and
 * filters heroes, and computes team and recommended ratings and synergy bonuses. It checks hero
 * eligibility for exclusivity, PvP stamina, base bots and invalid heroes.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public interface IEditTeamData
{
    // Properties
    string GetPresentationPrefabPath();
    HeroData GetHero(int index);
    int HeroCount { get; }
    TeamData Team { get; }
    List<HeroData> Heroes { get; }
    List<HeroData> TotalHeroes { get; }
    Quests.Summary QuestSummary { get; }
    Quests.Map Map { get; }
    string TeamID { get; }
    List<EB.Sparx.RedeemerItem> PvPCost { get; }

    void Init(EditTeamScreen.Parameters parameters);
    IList ApplySortingAndFilter(BCGHelper.SortFilterParams sortFilterParams);
    void RefreshHeros( List<HeroData> heroes = null );
    void AddToTeam(HeroData heroData);
    bool RemoveFromTeam(HeroData heroData);
    HeroData RefreshHeroInList( string blueprintId );
    /// <summary>
    /// Takes the hero in the earlier slot and the hero to swap in, and returns an int.
    /// </summary>
    int SwapCharacters( HeroData prevSlotHero, HeroData swapHero );
    int GetHeroIndex(HeroData hero);
    /// <summary>
    /// Looks up a hero index by blueprint ID instead of by HeroData.
    /// </summary>
    int GetHeroIndex(string blueprintId);
    int GetTeamRating();
    int GetRecommendedRating ();
    int GetRecommendedExplorationRating();
    List< BCGSynergyBonus > GetSynergyBonuses(HeroData hd);
    bool CanAddAnotherHero ();
    bool CheckForExclusivity ( HeroData data );
    /// <summary>
    /// This overload also passes back, through an out string, why a hero is blocked.
    /// </summary>
    bool CheckForExclusivity(HeroData data, out string blockedByReason);
    bool CheckForPVPStamina(HeroData data);
    bool IsPVP();
    bool IsAvX();
    bool IsRaid();
    HeroData GetProperDataForHP(HeroPortrait hp);
    bool ShowSyngeries();
    bool IsSlotActive(int i);
    int GetAvailableBotsCount ();
    bool CheckForBaseBot(HeroData data);
    /// <summary>
    /// onComplete receives a bool result and the hero that was affected.
    /// </summary>
    void RemoveFromBase(HeroData data, EB.Action<bool, HeroData> onComplete);
    bool CheckForInvalidHero(HeroData data);
}
