using System.Collections;

namespace EB.Sparx
{
    public class User
    {
        public User(Hashtable data)
        {
            Id = new Id(Dot.Find("id", data));
            Name = Dot.String("name", data, string.Empty);
        }

        public Id Id { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Logs the player in: the server names the user, the account they signed in with ("auth") and
    /// the server it runs on.
    /// </summary>
    public class LoginManager : SubSystem
    {
        public User LocalUser { get; private set; }

        public Id LocalUserId
        {
            get { return LocalUser != null ? LocalUser.Id : Id.Null; }
        }

        public string ServerTag { get; private set; }

        public AuthData AuthData { get; private set; }

        public override void Connect()
        {
            Hub.Instance.Request("login", null, (error, data) =>
            {
                if (error != null)
                {
                    EB.Debug.LogError("Login failed: {0}", error);
                    State = SubSystemState.NotConnected;
                    return;
                }

                LocalUser = new User(Dot.Object("user", data, null));
                ServerTag = Dot.String("serverTag", data, string.Empty);
                Hashtable auth = Dot.Object("auth", data, null);
                AuthData = auth != null ? new AuthData(auth) : null;
                State = SubSystemState.Connected;
                Hub.Instance.OnLoggedIn();
            });
        }

        /// <summary>
        /// Links the player's account to the authenticator; the server's "link" answer is the
        /// account as it is then.
        /// </summary>
        public void Link(string authName)
        {
            Hub.Instance.Request("link", new Hashtable() { { "authenticator", authName } }, (error, data) =>
            {
                if (error != null)
                {
                    EB.Debug.LogError("Link > {0}", error);
                    return;
                }
                AuthData = new AuthData(data as Hashtable);
            });
        }

        /// <summary>
        /// The callback gets an error (null on success) and the address of the player support site
        /// (the server's "supportUrl").
        /// </summary>
        public void GetSupportUrl(EB.Action<string, string> cb)
        {
            Hub.Instance.Request("supportUrl", null, (error, data) => cb(error, data as string));
        }

        public override void Disconnect(bool isLogout)
        {
            LocalUser = null;
            AuthData = null;
            base.Disconnect(isLogout);
        }
    }
}
