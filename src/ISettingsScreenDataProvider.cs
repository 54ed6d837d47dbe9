/// <summary>
/// What the settings screen shows and changes: the account, sound, game services, support, chat
/// and privacy.
/// </summary>
public interface ISettingsScreenDataProvider
{
    string GetPresentationPrefabPath();
    void Init();
    string GetUserName();
    float MusicVol { get; set; }
    float SfxVol { get; set; }
    string GameVersion { get; }
    bool IsLoggedIn();
    bool IsLoggedInGoogle();
    bool IsPlayServicesAvailable();
    void ShowLeaderboardUI();
    void ShowAchievementsUI();
    void ShowChallengesUI();
    void GoogleLogin();
    void GetSupportUrl(EB.Action<string, string> cb);
    bool IsGlobalChatEnabled();
    bool IsAllianceChatEnabled();
    bool AreAllianceJoinRequestsEnabled();
    bool AreFriendRequestsEnabled();
    void SetGlobalChatEnabled(bool enabled);
    void SetAllianceChatEnabled(bool enabled);
    void SetFriendRequestsEnabled(bool enabled);
    void SetAllianceJoinRequestsEnabled(bool enabled);
}
