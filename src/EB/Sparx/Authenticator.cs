using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// The way the player signed in ("device", "google"...) and how surely it knows them.
    /// </summary>
    public class Authenticator
    {
        public Authenticator(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Quailty = (AuthenticatorQuailty)System.Enum.Parse(typeof(AuthenticatorQuailty), Dot.String("quality", data, "Guest"));
        }

        public string Name { get; private set; }

        public AuthenticatorQuailty Quailty { get; private set; }
    }
}
