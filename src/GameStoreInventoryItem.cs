using System.Collections;
using EB.Sparx;

/// <summary>
/// Store items the player holds: {"item": store item, "quantity"}.
/// </summary>
public class GameStoreInventoryItem
{
    private readonly GameStoreItem _item;

    public GameStoreInventoryItem(Hashtable data)
    {
        _item = new GameStoreItem(EB.Dot.Object("item", data, null));
        Quantity = EB.Dot.Integer("quantity", data, 0);
    }

    public int Quantity { get; set; }

    public GameStoreItem GetGameStoreItem()
    {
        return _item;
    }
}
