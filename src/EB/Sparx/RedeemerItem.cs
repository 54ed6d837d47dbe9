using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// An amount of something the server grants or takes: its type ("gs", "gf", ...), the item
    /// it names and the quantity.
    /// </summary>
    public class RedeemerItem
    {
        public RedeemerItem(Hashtable data)
        {
            Type = Dot.String("type", data, string.Empty);
            Data = Dot.String("data", data, string.Empty);
            Quantity = Dot.Integer("quantity", data, 0);
        }

        /// <summary>
        /// The extra data is what the server sends beside the type, item and quantity; none is read.
        /// </summary>
        public RedeemerItem(string type, string data, int quantity, Hashtable extra = null)
        {
            Type = type;
            Data = data;
            Quantity = quantity;
        }

        /// <summary>
        /// The redeemers of the array under the key; none when it is missing.
        /// </summary>
        public static List<RedeemerItem> List(string key, Hashtable data)
        {
            List<RedeemerItem> items = new List<RedeemerItem>();
            foreach (Hashtable item in Dot.Array(key, data))
            {
                items.Add(new RedeemerItem(item));
            }
            return items;
        }

        public string Type { get; private set; }
        public string Data { get; private set; }
        public int Quantity { get; private set; }
    }
}
