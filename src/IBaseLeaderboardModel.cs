/*
 * Leaderboard model: Init takes parameters and an onReady action. It then supplies entries, the
 * user's entry and grid index, the board prefab, title, description and format string, and can
 * toggle the user entry.
 */
using UnityEngine;
using EB.Sparx;
using System.Collections;

public interface IBaseLeaderboardModel
{
    void Init(BaseLeaderboardDisplay.Parameters config, EB.Action onReady);
    IList GetEntries();
    object GetUserEntry();
    GameObject GetBoardPrefab();
    string GetBoardTitle();
    string GetBoardDesc();
    void ToggleUserEntry(EB.Action<bool> onComplete);
    int GetUserGridIndex();
    bool IsDisplayingUser();
    bool ShowScores();  // If we show the score beside the players
    string GetLocFormatString();
}
