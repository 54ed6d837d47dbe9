using System.Collections;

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

        public RedeemerItem(string type, string data, int quantity)
        {
            Type = type;
            Data = data;
            Quantity = quantity;
        }

        public string Type { get; private set; }
        public string Data { get; private set; }
        public int Quantity { get; private set; }
    }
}
