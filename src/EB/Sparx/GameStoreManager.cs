using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The game's store, from the server's "gameStore" section: its items ("items") and, by item
    /// name, the receipts of the items with a daily cap ("receipts"). It sells nothing itself.
    /// </summary>
    public class GameStoreManager : SubSystem
    {
        private List<GameStoreItem> _items = new List<GameStoreItem>();

        public Dictionary<string, GameStoreReceipt> GameStoreReceipts { get; private set; }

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
            });
        }

        public List<GameStoreItem> GetItemsForCategory(string category)
        {
            return _items.FindAll(item => item.Category == category);
        }
    }
}
