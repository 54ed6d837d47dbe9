/// <summary>
/// Feeds the settings screen by reading and writing player preferences and account state through
/// two singletons. Audio volumes and the global and alliance chat toggles go through
/// Profile.Instance, while login state, Google Play Games actions, the support URL and invite
/// privacy go through EB.Sparx.Hub.Instance and its managers. Most members first null-check the
/// objects they read and fall back to a fixed default: volume 1, chat enabled, invite settings
/// false, and setters that do nothing.
/// </summary>
[InjectorClassAttribute("default", null)]
public class SettingsScreenModel : ISettingsScreenDataProvider {
    public SettingsScreenModel() {
    }
    public string GetPresentationPrefabPath() {
        return "UI/Screens/SettingsScreen/SettingsScreenPresentation";
    }
    public void Init() {
        // Unlike the other members, this does not check Hub.Instance or BenchmarkManager, so both
        // must already exist when Init runs.
        EB.Sparx.Hub.Instance.BenchmarkManager.PerformanceBenchmark("settings");
    }
    /// <summary>
    /// The result is a string ID rather than a name: "ID_SERVER_LOGIN_SIGN_IN" for a guest,
    /// "ID_UI_SERVER_ACCOUNT_DESC" for any other authenticator quality, and
    /// "ID_SERVER_LOGIN_LOGGED_OUT" when the hub, login manager or auth data is missing.
    /// </summary>
    public string GetUserName() {
        string playerName;
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.LoginManager != null && global::EB.Sparx.Hub.Instance.LoginManager.AuthData != null) {
            playerName = global::NGUIText.CleanInvalidSurrogateCharacters(global::EB.Sparx.Hub.Instance.LoginManager.AuthData.Name);
            if (global::EB.Sparx.Hub.Instance.LoginManager.AuthData.Authenticator.Quailty == global::EB.Sparx.AuthenticatorQuailty.Guest) {
                playerName = "ID_SERVER_LOGIN_SIGN_IN";
            } else {
                playerName = "ID_UI_SERVER_ACCOUNT_DESC";
            }
        } else {
            playerName = "ID_SERVER_LOGIN_LOGGED_OUT";
        }
        return playerName;
    }
    /// <summary>
    /// With no profile, the getter reports full volume (1) and the setter discards the value, so a
    /// change made then is lost.
    /// </summary>
    public float MusicVol {
        get {
            return Profile.Instance != null ? Profile.Instance.MusicVol : 1;
        }
        set {
            if (Profile.Instance != null) {
                Profile.Instance.MusicVol = value;
            }
        }
    }
    public float SfxVol {
        get {
            return Profile.Instance != null ? Profile.Instance.SfxVol : 1;
        }
        set {
            if (Profile.Instance != null) {
                Profile.Instance.SfxVol = value;
            }
        }
    }
    /// <summary>
    /// The version from EB.Version.GetVersion(false) is the single argument of the localized
    /// "ID_UI_SETTINGS_VERSION" template.
    /// </summary>
    public string GameVersion {
        get {
            return EB.Localizer.Format("ID_UI_SETTINGS_VERSION", new object[] {
                EB.Version.GetVersion(false)
            });
        }
    }
    /// <summary>
    /// This uses the same test as GetUserName, so it is true exactly when GetUserName returns
    /// "ID_UI_SERVER_ACCOUNT_DESC".
    /// </summary>
    public bool IsLoggedIn() {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.LoginManager != null && global::EB.Sparx.Hub.Instance.LoginManager.AuthData != null && global::EB.Sparx.Hub.Instance.LoginManager.AuthData.Authenticator.Quailty != global::EB.Sparx.AuthenticatorQuailty.Guest) {
            return true;
        }
        return false;
    }
    public bool IsLoggedInGoogle() {
        return global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.GooglePlayGamesManager != null && global::EB.Sparx.Hub.Instance.GooglePlayGamesManager.IsLoggedIn;
    }
    public bool IsPlayServicesAvailable() {
        return global::GooglePlayGames.Android.External.AndroidClient.IsPlayServicesAvailable();
    }
    /// <summary>
    /// When Google Play Games is not signed in, this starts linking the Google authenticator
    /// instead of showing the board. When the hub or games manager is missing, it does nothing.
    /// </summary>
    public void ShowLeaderboardUI() {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.GooglePlayGamesManager != null) {
            if (global::EB.Sparx.Hub.Instance.GooglePlayGamesManager.IsLoggedIn) {
                global::EB.Sparx.Hub.Instance.GooglePlayGamesManager.ShowLeaderboardUI();
            } else {
                global::EB.Sparx.Hub.Instance.LoginManager.Link(EB.Sparx.GoogleAuthenticator.AuthName);
            }
        }
    }
    /// <summary>
    /// Follows the same sign-in-or-link pattern as ShowLeaderboardUI.
    /// </summary>
    public void ShowAchievementsUI() {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.GooglePlayGamesManager != null) {
            if (global::EB.Sparx.Hub.Instance.GooglePlayGamesManager.IsLoggedIn) {
                global::EB.Sparx.Hub.Instance.GooglePlayGamesManager.ShowAchievementsUI();
            } else {
                global::EB.Sparx.Hub.Instance.LoginManager.Link(EB.Sparx.GoogleAuthenticator.AuthName);
            }
        }
    }
    public void ShowChallengesUI() {
    }
    /// <summary>
    /// This is gated on GooglePlayGamesManager existing, yet the call goes to LoginManager, which
    /// is not null-checked here.
    /// </summary>
    public void GoogleLogin() {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.GooglePlayGamesManager != null) {
            global::EB.Sparx.Hub.Instance.LoginManager.Link(EB.Sparx.GoogleAuthenticator.AuthName);
        }
    }
    /// <summary>
    /// The callback is passed on only when the login manager is Initialized. Otherwise it is never
    /// called, so callers must not wait on it.
    /// </summary>
    public void GetSupportUrl(EB.Action<string, string> cb) {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.LoginManager != null && global::EB.Sparx.Hub.Instance.LoginManager.State == global::EB.Sparx.SubSystemState.Initialized) {
            global::EB.Sparx.Hub.Instance.LoginManager.GetSupportUrl(cb);
        }
    }
    public bool IsGlobalChatEnabled() {
        // With no profile, a chat channel reads as enabled, its default.
        return Profile.Instance != null ? Profile.Instance.IsChatChannelEnabled("global") : true;
    }
    public bool IsAllianceChatEnabled() {
        return Profile.Instance != null ? Profile.Instance.IsChatChannelEnabled("alliance") : true;
    }
    /// <summary>
    /// A missing invites manager reads as disabled, unlike chat channels, which read as enabled
    /// without a profile.
    /// </summary>
    public bool AreAllianceJoinRequestsEnabled() {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.InvitesManager != null) {
            return global::EB.Sparx.Hub.Instance.InvitesManager.InvitePrivacySetting("alliance_join", "inv");
        }
        return false;
    }
    public bool AreFriendRequestsEnabled() {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.InvitesManager != null) {
            return global::EB.Sparx.Hub.Instance.InvitesManager.InvitePrivacySetting("friend_join", "inv");
        }
        return false;
    }
    /// <summary>
    /// With no profile the toggle is dropped, and IsGlobalChatEnabled then keeps reporting true.
    /// </summary>
    public void SetGlobalChatEnabled(bool enabled) {
        if (Profile.Instance != null) {
            Profile.Instance.SetChatChannelEnabled("global", enabled);
        }
    }
    public void SetAllianceChatEnabled(bool enabled) {
        if (Profile.Instance != null) {
            Profile.Instance.SetChatChannelEnabled("alliance", enabled);
        }
    }
    /// <summary>
    /// The request goes through InvitesManager.UpdatePrivacy. Its callback comes from
    /// BlockingUiAction.Wrap with FuseBlockerFlag.BlockingCommunication and null for its other two
    /// arguments.
    /// </summary>
    public void SetFriendRequestsEnabled(bool enabled) {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.InvitesManager != null) {
            global::EB.Sparx.Hub.Instance.InvitesManager.UpdatePrivacy("friend_join", enabled, true, global::BlockingUiAction.Wrap<string, global::EB.Sparx.InvitesManager>(null, global::FuseBlockerFlag.BlockingCommunication, null));
        }
    }
    /// <summary>
    /// The "alliance_join" key matches the one read by AreAllianceJoinRequestsEnabled, so the two
    /// stay paired.
    /// </summary>
    public void SetAllianceJoinRequestsEnabled(bool enabled) {
        if (global::EB.Sparx.Hub.Instance != null && global::EB.Sparx.Hub.Instance.InvitesManager != null) {
            global::EB.Sparx.Hub.Instance.InvitesManager.UpdatePrivacy("alliance_join", enabled, true, global::BlockingUiAction.Wrap<string, global::EB.Sparx.InvitesManager>(null, global::FuseBlockerFlag.BlockingCommunication, null));
        }
    }
}
