namespace EB.Sparx
{
    /// <summary>
    /// How surely an authenticator knows the player: a guest's device alone, or a verified account.
    /// </summary>
    public enum AuthenticatorQuailty
    {
        Guest,
        Verified
    }
}
