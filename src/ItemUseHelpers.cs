using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

/// <summary>
/// Uses the player's items on heroes through the store, holding the UI busy meanwhile. The callbacks
/// get whether the item was used, the heroes it was used on and the item's name.
/// </summary>
public static class ItemUseHelpers
{
    /// <summary>
    /// What using an item did, as the windows are told it.
    /// </summary>
    public class ItemUseEffectContainer
    {
        public Dictionary<string, HeroData> appliedHeroes;
        public string effectText;
    }

    /// <summary>
    /// Uses count of the item on the hero.
    /// </summary>
    public static void UseMultiUseItem(MonoBehaviour owner, int count, string heroId, HeroData hero, GameStoreInventoryItem item, EB.Action<bool, Dictionary<string, HeroData>, string> cb)
    {
        Use(owner, count, new Dictionary<string, HeroData>() { { heroId, hero } }, item, cb);
    }

    /// <summary>
    /// Uses one of the item on each hero.
    /// </summary>
    public static void UseSingleUseItem(MonoBehaviour owner, Dictionary<string, HeroData> heroes, GameStoreInventoryItem item, EB.Action<bool, Dictionary<string, HeroData>, string> cb)
    {
        Use(owner, heroes.Count, heroes, item, cb);
    }

    /// <summary>
    /// What one use of the item grants ("+500 xp").
    /// </summary>
    public static string ItemTypeToEffectText(GameStoreInventoryItem item)
    {
        RedeemerItem grant = item.GetGameStoreItem().Redeemers[0];
        return EB.Localizer.Format("ID_UI_ITEM_USE_EFFECT", grant.Quantity, grant.Type);
    }

    private static void Use(MonoBehaviour owner, int count, Dictionary<string, HeroData> heroes, GameStoreInventoryItem item, EB.Action<bool, Dictionary<string, HeroData>, string> cb)
    {
        BusyBlockerManager.Instance.AddBlocker(FuseBlockerFlag.BlockingCommunication, owner);
        Hub.Instance.GameStoreManager.UseItem(item, count, new List<string>(heroes.Keys), used =>
        {
            BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.BlockingCommunication, owner);
            cb(used, heroes, item.GetGameStoreItem().Name);
        });
    }
}
