using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// What is left today of a store item with a daily cap (its name is the item's): an amount that
    /// grows back as a resource does.
    /// </summary>
    public class GameStoreReceipt : ResourcesType
    {
        public GameStoreReceipt(Hashtable data) : base(data)
        {
        }
    }
}
