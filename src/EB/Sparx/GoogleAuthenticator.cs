/*
 * Holds, as a constant, the name string of the Google authenticator.
 */
namespace EB.Sparx
{
    public static class GoogleAuthenticator
    {
        public const string AuthName = "google";
    }
}
