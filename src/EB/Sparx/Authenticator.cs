using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// The way the player signed in ("device", "google"...).
    /// </summary>
    public class Authenticator
    {
        public Authenticator(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
        }

        public string Name { get; private set; }
    }
}
