using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// An item of the game's store as the server sent it: its name, category and image, what it
    /// grants (its redeemers), its pricings and, for an item with a daily cap, how many can be bought
    /// a day (0 for no cap).
    /// </summary>
    public class GameStoreItem
    {
        public GameStoreItem(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Category = Dot.String("category", data, string.Empty);
            Image = Dot.String("image", data, string.Empty);
            MaxPurchasable = Dot.Integer("maxPurchasable", data, 0);
            Redeemers = RedeemerItem.List("redeemers", data);
            Pricings = new List<GameStorePricing>();
            foreach (Hashtable pricing in Dot.Array("pricings", data))
            {
                Pricings.Add(new GameStorePricing(pricing));
            }
        }

        public string Name { get; private set; }

        public string Category { get; private set; }

        public string Image { get; private set; }

        public long MaxPurchasable { get; private set; }

        public List<RedeemerItem> Redeemers { get; private set; }

        public List<GameStorePricing> Pricings { get; private set; }

        /// <summary>
        /// An item can be bought when it has a price.
        /// </summary>
        public bool IsValid
        {
            get { return Pricings.Count > 0; }
        }
    }
}
