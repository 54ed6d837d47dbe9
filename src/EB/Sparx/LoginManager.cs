using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    public class User
    {
        public User(Hashtable data)
        {
            Id = new Id(Dot.Find("id", data));
            Name = Dot.String("name", data, string.Empty);
            Tag = Dot.String("tag", data, string.Empty);
        }

        public Id Id { get; private set; }

        public string Name { get; private set; }

        public bool HasName
        {
            get { return !string.IsNullOrEmpty(Name); }
        }

        /// <summary>
        /// The tag of the user's alliance, empty outside one.
        /// </summary>
        public string Tag { get; private set; }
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

        // The other accounts (user ids) of this login, for the account switcher.

        /// <summary>
        /// An account of this login.
        /// </summary>
        public class Account
        {
            public Account(Hashtable data)
            {
                User = new User(Dot.Object("user", data, null));
            }

            public User User { get; private set; }
        }

        /// <summary>
        /// The accounts of this login, from the server's "listUids" answer ({"accounts": [{"user"}]}).
        /// The callback gets an error (null on success) and the accounts.
        /// </summary>
        public void ListUids(EB.Action<string, Account[]> cb)
        {
            Hub.Instance.Request("listUids", null, (error, data) =>
            {
                List<Account> accounts = new List<Account>();
                foreach (Hashtable account in Dot.Array("accounts", data))
                {
                    accounts.Add(new Account(account));
                }
                cb(error, accounts.ToArray());
            });
        }

        /// <summary>
        /// Adds a new account to this login and plays it: the server's "addUid" answer names its user.
        /// </summary>
        public void AddUid(EB.Action<string> cb)
        {
            LogInAs("addUid", null, cb);
        }

        /// <summary>
        /// Plays another account of this login: the server's "switchUid" answer names its user.
        /// </summary>
        public void SwitchUid(Id uid, EB.Action<string> cb)
        {
            LogInAs("switchUid", new Hashtable() { { "uid", uid.ToString() } }, cb);
        }

        // The managers connect again for the user the server answers with.
        private void LogInAs(string call, Hashtable args, EB.Action<string> cb)
        {
            Hub.Instance.Request(call, args, (error, data) =>
            {
                if (error == null)
                {
                    LocalUser = new User(Dot.Object("user", data, null));
                    Hub.Instance.OnUserSwitched();
                }
                cb(error);
            });
        }
    }
}
