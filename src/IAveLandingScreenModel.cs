/*
 * AvE landing screen model: Setup links it to its presentation. It then serves summaries, the
 * selected event index, cost, rewards, the active quest, time left, score and difficulty. It also
 * handles scrolling and refresh checks.
 */
using EB.Sparx;
using System.Collections.Generic;
using Quests;
using QuestData = Quests.Data;
using UnityEngine;

public interface IAveLandingScreenModel
{
    string GetPresentationPrefabPath();

    void Setup(AveLandingScreenPresentation presentation);

    void UpdateCurrentlyAvailableEvents();

    // Model Information
    List<Summary> GetActiveSummaries();
    int CurrentSelectedEvent { get; set; }
    Set GetCurrentSet();
    AvEEvent GetActiveEvent();
    List<RedeemerItem> GetEventCost();
    /// <summary>
    /// isValid is a ref parameter, so the method can change the caller's flag; reason defaults to
    /// an empty string.
    /// </summary>
    bool CheckValidity(bool check, ref bool isValid, string reason = "");
    ActiveQuest GetActiveQuest();
    int GetQuestTimeRemaining();
    void UpdateWarningState(bool ignoreEqualityCheck = true);
    int GetEventScore();
    List<RedeemerItem> GetCompletionAndMasteryRewards();
    List<RedeemerItem> GetCurrentRankRewards();

    bool HasActiveData();

    void RefreshToSummaryData(int index);    // Refreshes The Display from the Generated Summaries.
    void OnScrollValueChanged(float value);
    void OnScrollValueDragged(float value);

    // Difficulty Manipulators
    int GetCurrentDifficulty();
    float GetCurrentDifficultyAsSliderPosition();
    /// <summary>
    /// This overload converts a given difficulty to a slider position, while the other uses the
    /// current difficulty.
    /// </summary>
    float GetCurrentDifficultyAsSliderPosition(int inputDifficulty);

    bool ShouldWeRefresh();
    Quests.Summary GetDifficultySetSummary();
}
