using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// The account the player signed in with: its authenticator and address.
    /// </summary>
    public class AuthData
    {
        public AuthData(Hashtable data)
        {
            Authenticator = new Authenticator(Dot.Object("authenticator", data, null));
            Email = Dot.String("email", data, string.Empty);
        }

        public Authenticator Authenticator { get; private set; }

        public string Email { get; private set; }
    }
}
