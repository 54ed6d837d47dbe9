using EB.Sparx;

/// <summary>
/// What an item purchase popup does unless told otherwise: close closes it; a price buys the
/// popup's item from the store, then OnPurchaseComplete gets whether it was bought.
/// </summary>
public class DefaultItemPurchasePopupCallbackHandler : BundlePurchasePopup.IItemPurchasePopupCallbacks
{
    public EB.Action<bool, Window, GameStorePricing> OnPurchaseComplete { get; set; }

    public void OnCloseClicked(Window window)
    {
        window.CloseWindow();
    }

    public void OnPurchaseClicked(Window window, GameStorePricing pricing, int quantity)
    {
        ItemPurchasePopupPresentation.IItemPurchasePopupDataProvider data = window.windowInfo.initData.data as ItemPurchasePopupPresentation.IItemPurchasePopupDataProvider;
        Hub.Instance.GameStoreManager.Purchase(data.GameStoreItem, pricing, quantity, bought =>
        {
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(bought, window, pricing);
            }
        });
    }
}
