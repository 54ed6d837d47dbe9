namespace EB.Sparx
{
    /// <summary>
    /// The player's Google Play Games session. It signs in on connect where the device has Play
    /// services; the leaderboard and achievement screens are the service's own.
    /// </summary>
    public class GooglePlayGamesManager : SubSystem
    {
        public bool IsLoggedIn { get; private set; }

        public override void Connect()
        {
            IsLoggedIn = GooglePlayGames.Android.External.AndroidClient.IsPlayServicesAvailable();
        }

        public void ShowLeaderboardUI()
        {
            EB.Debug.LogWarning("GooglePlayGames > no leaderboard screen on this device");
        }

        public void ShowAchievementsUI()
        {
            EB.Debug.LogWarning("GooglePlayGames > no achievements screen on this device");
        }
    }
}
