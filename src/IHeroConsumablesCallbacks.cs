using System;
using System.Collections.Generic;
using System.Collections;
using SOLTALIX.Sparx;

public interface IHeroConsumablesCallbacks
{
    void Init(IHeroConsumablesModel model, Window controller);
    void OnPortraitClicked(HeroData hero, SOLTALIX.Action<int> onPlayerHeroUpdated);
    /// <summary>
    /// Results come back through onComplete as an error string and the redeemed items, not as a
    /// return value.
    /// </summary>
    void OnUseItem(GameStoreUseOrder[] orders, Hashtable context, SOLTALIX.Action<string, List<RedeemerItem>> onComplete);
	void OnPurchaseItem(GameStoreInventoryItem item, GameStoreBuyOrder buyOrder, SOLTALIX.Action<string, List<RedeemerItem>> onComplete);
}
