using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The offers made to the player, from the server's "offers" section ("items").
    /// </summary>
    public class OffersManager : SubSystem
    {
        private List<Offer> _offers = new List<Offer>();

        public override void Connect()
        {
            Fetch("offers", data =>
            {
                _offers = new List<Offer>();
                foreach (Hashtable offer in Dot.Array("items", data))
                {
                    _offers.Add(new Offer(offer));
                }
            });
        }

        /// <summary>
        /// The offers the filter takes; every offer for no filter.
        /// </summary>
        public List<Offer> GetOffers(EB.Function<bool, Offer> filter)
        {
            return _offers.FindAll(offer => filter == null || filter(offer));
        }
    }
}
