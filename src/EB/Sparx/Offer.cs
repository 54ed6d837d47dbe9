using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// An offer made to the player: its name and the time it ends (the server's "expiresIn":
    /// seconds from now). It is valid until then.
    /// </summary>
    public class Offer
    {
        public Offer(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            OfferExpireTime = Time.Now + Dot.Integer("expiresIn", data, 0);
        }

        public string Name { get; private set; }

        public int OfferExpireTime { get; private set; }

        public bool IsValid
        {
            get { return Time.Now <= OfferExpireTime; }
        }
    }
}
