// Stand-in for the Google Play Games plugin's Android client, a service of the device: this device
// has no Play services. Not the plugin's code.
namespace GooglePlayGames.Android.External
{
    public static class AndroidClient
    {
        public static bool IsPlayServicesAvailable()
        {
            return false;
        }
    }
}
