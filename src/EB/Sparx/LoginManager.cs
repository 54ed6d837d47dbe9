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
    /// Logs the player in: the server names the user and the server it runs on.
    /// </summary>
    public class LoginManager : SubSystem
    {
        public User LocalUser { get; private set; }

        public Id LocalUserId
        {
            get { return LocalUser != null ? LocalUser.Id : Id.Null; }
        }

        public string ServerTag { get; private set; }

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
                State = SubSystemState.Connected;
                Hub.Instance.OnLoggedIn();
            });
        }

        public override void Disconnect(bool isLogout)
        {
            LocalUser = null;
            base.Disconnect(isLogout);
        }
    }
}
