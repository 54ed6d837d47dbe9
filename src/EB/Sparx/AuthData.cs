using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// The account the player signed in with: its name, authenticator and address.
    /// </summary>
    public class AuthData
    {
        public AuthData(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Authenticator = new Authenticator(Dot.Object("authenticator", data, null));
            Email = Dot.String("email", data, string.Empty);
        }

        public string Name { get; private set; }

        public Authenticator Authenticator { get; private set; }

        public string Email { get; private set; }
    }
}
