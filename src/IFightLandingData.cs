/*
 * Fight landing screen model: the prefab path, the active AvE events, and one click handler per
 * fight mode button. Each handler takes the button's data and the GameObject that was clicked, so
 * story, daily, special event, raid, AvE and PvP all share one signature.
 */
using System.Collections.Generic;
using Quests;

public interface IFightLandingData
{
    string GetPresentationPrefabPath();

    //------------------------
    // Active Ave Events
    //------------------------
    List<AvEEvent> GetAvEEvents();

    //------------------------
    // FightModeButton callbacks
    //------------------------
    void OnStoryClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
    void OnDailyClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
    void OnSpecialEventsClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
    void OnRaidsClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
    void OnAvEClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
    /// <summary>
    /// AvE has both a primary and a secondary click handler.
    /// </summary>
    void OnAvESecondaryClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
    void OnPvPClicked(FightModeSelectButton.IFightModeButtonData questSet, UnityEngine.GameObject button);
}
