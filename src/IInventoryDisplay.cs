using System.Collections;

/// <summary>
/// A display of items of one type that the player gains: once Init has started it following them,
/// it reports a gain worth showing to the callback with its item type; Display shows what was
/// gained; Release stops it following.
/// </summary>
public interface IInventoryDisplay
{
    string Name { get; }

    string ItemType { get; }

    EB.Action<string> OnItemUpdate { get; }

    void Init(EB.Action<string> onItemUpdate);

    void Release();

    IEnumerator Display();
}
