using EB.Sparx;
using UnityEngine;

/// <summary>
/// The view of an item purchase popup: the item's title, what it grants and a price button for each
/// of its pricings. It reports to its controller once built (Init) and once it shows the item
/// (Recycle).
/// </summary>
public class ItemPurchasePopupPresentation : MonoBehaviour
{
    public interface IItemPurchasePopupController
    {
        void OnPresentationInitComplete();
        void OnPresentationRecycleComplete();
        void OnCloseButton(GameObject obj);
        void OnPricingClicked(GameStorePricing pricing, int quantity);
    }

    public interface IItemPurchasePopupDataProvider
    {
        GameStoreItem GameStoreItem { get; }
        StoreItem.StoreItemDataBinding StoreItemData { get; }
        string PricingButtonPrefabPath { get; }
    }

    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private GameObject _contents;
    [SerializeField] private UIGrid _prices;
    [SerializeField] private ButtonSharedComponent _closeButton;

    public void Init(IItemPurchasePopupDataProvider data, IItemPurchasePopupController controller)
    {
        _closeButton.Instance.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, controller.OnCloseButton));
        controller.OnPresentationInitComplete();
    }

    /// <summary>
    /// Shows the item, in place of the one shown before.
    /// </summary>
    public void Recycle(IItemPurchasePopupDataProvider data, IItemPurchasePopupController controller)
    {
        TearDown();
        FuseUtil.SafeSetText(_titleLabel, data.StoreItemData.title);
        foreach (RedeemerItem item in data.GameStoreItem.Redeemers)
        {
            RedeemerDisplay.Add(_contents, item, item.Quantity);
        }
        GameObject prefab = Resources.Load<GameObject>(data.PricingButtonPrefabPath);
        foreach (GameStorePricing pricing in data.GameStoreItem.Pricings)
        {
            PricingButton.Config config = new PricingButton.Config() { Pricing = pricing, OnClick = EB.SafeAction.Wrap<GameStorePricing, int>(this, controller.OnPricingClicked) };
            NGUITools.AddChild(_prices.gameObject, prefab).GetComponent<PricingButton>().Configure(config);
        }
        _prices.Reposition();
        controller.OnPresentationRecycleComplete();
    }

    /// <summary>
    /// Takes away the item's contents and prices.
    /// </summary>
    public void TearDown()
    {
        foreach (Transform child in _contents.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in _prices.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
