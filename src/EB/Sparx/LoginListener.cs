namespace EB.Sparx
{
    /// <summary>
    /// What the game has heard of the login: the accounts it holds, as last listed.
    /// </summary>
    public class LoginListener
    {
        public static LoginListener Instance { get; } = new LoginListener();

        public LoginManager.Account[] Accounts { get; private set; } = new LoginManager.Account[0];

        public void UpdateAccounts(LoginManager.Account[] accounts)
        {
            Accounts = accounts;
        }
    }
}
