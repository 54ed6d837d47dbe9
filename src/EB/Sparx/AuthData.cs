using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// The account the player signed in with: its name and authenticator.
    /// </summary>
    public class AuthData
    {
        public AuthData(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Authenticator = new Authenticator(Dot.Object("authenticator", data, null));
        }

        public string Name { get; private set; }

        public Authenticator Authenticator { get; private set; }
    }
}
