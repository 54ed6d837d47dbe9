/*
 * Hero consumables actions: Init with model and window, portrait clicks reporting an int, and item
 * use or purchase with callbacks receiving a string and an item list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EB.Sparx;

public interface IHeroConsumablesCallbacks
{
    void Init(IHeroConsumablesModel model, Window controller);
    void OnPortraitClicked(HeroData hero, EB.Action<int> onPlayerHeroUpdated);
    void OnUseItem(GameStoreUseOrder[] orders, Hashtable context, EB.Action<string, List<RedeemerItem>> onComplete);
	void OnPurchaseItem(GameStoreInventoryItem item, GameStoreBuyOrder buyOrder, EB.Action<string, List<RedeemerItem>> onComplete);
}
