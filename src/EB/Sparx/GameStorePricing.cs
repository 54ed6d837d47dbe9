using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// One price of a store item: what it costs ("buy") and, while it is on sale, what it costs
    /// then ("sale"), each a list of redeemers.
    /// </summary>
    public class GameStorePricing
    {
        public GameStorePricing(Hashtable data)
        {
            Buy = RedeemerItem.List("buy", data);
            Sale = RedeemerItem.List("sale", data);
        }

        public List<RedeemerItem> Buy { get; private set; }

        public List<RedeemerItem> Sale { get; private set; }
    }
}
