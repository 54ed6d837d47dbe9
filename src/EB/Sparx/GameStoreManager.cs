using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The game's store, from the server's "gameStore" section: its items ("items"), by item name
    /// the receipts of the items with a daily cap ("receipts") and the items the player holds
    /// ("inventory"). Buying ("purchase") needs the billing service to have been paid first; once
    /// the server answers a use ("useItem"), the item's quantity goes down here too.
    /// </summary>
    public class GameStoreManager : SubSystem
    {
        private List<GameStoreItem> _items = new List<GameStoreItem>();

        public Dictionary<string, GameStoreReceipt> GameStoreReceipts { get; private set; }

        public List<GameStoreInventoryItem> Inventory { get; private set; }

        public GameStoreManager()
        {
            GameStoreReceipts = new Dictionary<string, GameStoreReceipt>();
        }

        public override void Connect()
        {
            Fetch("gameStore", data =>
            {
                _items = new List<GameStoreItem>();
                foreach (Hashtable item in Dot.Array("items", data))
                {
                    _items.Add(new GameStoreItem(item));
                }
                GameStoreReceipts = new Dictionary<string, GameStoreReceipt>();
                foreach (Hashtable receipt in Dot.Array("receipts", data))
                {
                    GameStoreReceipt read = new GameStoreReceipt(receipt);
                    GameStoreReceipts[read.Name] = read;
                }
                Inventory = new List<GameStoreInventoryItem>();
                foreach (Hashtable item in Dot.Array("inventory", data))
                {
                    Inventory.Add(new GameStoreInventoryItem(item));
                }
            });
        }

        public List<GameStoreItem> GetItemsForCategory(string category)
        {
            return _items.FindAll(item => item.Category == category);
        }

        /// <summary>
        /// The callback gets whether the item was bought: paid for, then granted by the server.
        /// </summary>
        public void Purchase(GameStoreItem item, GameStorePricing pricing, int quantity, EB.Action<bool> cb)
        {
            Billing.BillingService.Purchase(item.Name, quantity, paid =>
            {
                if (!paid)
                {
                    cb(false);
                    return;
                }
                Hashtable args = new Hashtable() { { "item", item.Name }, { "pricing", item.Pricings.IndexOf(pricing) }, { "quantity", quantity } };
                Hub.Instance.Request("purchase", args, (error, data) => cb(Succeeded(error)));
            });
        }

        /// <summary>
        /// Uses count of the item on the heroes; the callback gets whether it was used.
        /// </summary>
        public void UseItem(GameStoreInventoryItem item, int count, List<string> heroIds, EB.Action<bool> cb)
        {
            Hashtable args = new Hashtable() { { "item", item.GetGameStoreItem().Name }, { "count", count }, { "heroes", new ArrayList(heroIds) } };
            Hub.Instance.Request("useItem", args, (error, data) =>
            {
                bool used = Succeeded(error);
                if (used)
                {
                    item.Quantity -= count;
                }
                cb(used);
            });
        }
    }
}
