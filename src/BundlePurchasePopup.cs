/*
 * A purchase popup for a bundle, built on a shared ItemPurchasePopupPresentation. Its
 * configuration is static, and it holds the prefab paths and the callback handler that acts on
 * close and purchase clicks. SetupWindow checks the init data, installs a default handler if none
 * is set, and caches the presentation slot. The WindowReady and WindowEnter overrides do not call
 * their base methods directly. They build or recycle the presentation, and the base calls are made
 * only from OnPresentationInitComplete and OnPresentationRecycleComplete.
 */
using System;
using System.Collections;
using EB.Sparx;
using System.Collections.Generic;
using UnityEngine;


public class BundlePurchasePopup : Window, PopupFader.Listener, ItemPurchasePopupPresentation.IItemPurchasePopupController
{
    private BundlePurchasePopup.InitData _data;
    private ItemPurchasePopupPresentation _presentation;
    private SharedComponentInstance _presentationSCI;

    /// <summary>
    /// Static, so every BundlePurchasePopup and every InitData reads the same paths and callbacks;
    /// TeardownWindow resets the callbacks field.
    /// </summary>
    public static ItemPurchasePopupConfig ItemPurchaseConfig = new ItemPurchasePopupConfig();

    /// <summary>
    /// Whatever delegate this property holds when DoWindowInitialization runs is added to the
    /// callbacks' OnPurchaseComplete.
    /// </summary>
    public EB.Action<bool, Window, GameStorePricing> OnPurchaseComplete { get; set; }

    public class ItemPurchasePopupConfig
    {
        public BundlePurchasePopup.IItemPurchasePopupCallbacks callbacks;

        public string PresentationPrefabPath = "UI/Popups/ItemPurchase/TformBundlePurchasePopupPresentation";
        public string PricingButtonPrefabPath = "UI/SharedComponents/PricingButton";
        public string RedeemerDisplayTag = "payoutslist";
    }

    public class ItemPurchaseData
    {
        public bool purchaseSuccessful = false;
        public GameStoreItem gameStoreItem;
    }

    public class InitData : ItemPurchasePopupPresentation.IItemPurchasePopupDataProvider
    {
        public EB.Sparx.GameStoreItem item;
        public StoreItem.StoreItemDataBinding itemData;

        /// <summary>
        /// These properties are the data-provider view that the presentation reads; the two string
        /// paths come from the static config, not from this instance.
        /// </summary>
        public EB.Sparx.GameStoreItem GameStoreItem
        {
            get { return item; }
        }

        public StoreItem.StoreItemDataBinding StoreItemData
        {
            get { return itemData; }
        }

        public string PricingButtonPrefabPath
        {
            get { return BundlePurchasePopup.ItemPurchaseConfig.PricingButtonPrefabPath; }
        }

        public string RedeemerDisplayTag
        {
            get { return BundlePurchasePopup.ItemPurchaseConfig.RedeemerDisplayTag; }
        }
    }

    public interface IItemPurchasePopupCallbacks
    {
        void OnCloseClicked(Window window);
        void OnPurchaseClicked(Window window, GameStorePricing pricing, int quantity);
        EB.Action<bool, Window, GameStorePricing> OnPurchaseComplete { get; set; }
    }

    public bool OnFaderClicked()
    {
        CloseWindow();

        return true;
    }

    protected override void SetupWindow()
    {
        // If the data is invalid, the method returns before CacheReferences and base.SetupWindow,
        // so the presentation slot is never cached.
        _data = windowInfo.initData.data as BundlePurchasePopup.InitData;
        if (_data == null || _data.item == null || _data.itemData == null)
        {
            EB.Debug.LogError("No init data passed in to popup!");
            return;
        }

        if (ItemPurchaseConfig.callbacks == null)
        {
            ItemPurchaseConfig.callbacks = new DefaultItemPurchasePopupCallbackHandler();
        }

        CacheReferences();
        base.SetupWindow();
    }

    protected override void WindowReady()
    {
        // base.WindowReady is held back here and called later from OnPresentationInitComplete.
        EB.Coroutines.Run(this, DoWindowInitialization());
    }

    protected override void WindowEnter(bool isFirstEntry)
    {
        // The init data is read again on each entry so that Recycle receives the current data. If
        // no presentation exists yet, base.WindowEnter is not called from here.
        _data = windowInfo.initData.data as BundlePurchasePopup.InitData;
        if (_presentation != null)
        {
            _presentation.Recycle(_data, this);
        }
    }

    protected override void TeardownWindow()
    {
        if (_presentation != null)
        {
            _presentation.TearDown();
        }

		// Clearing the static callbacks means the next popup's SetupWindow installs a new default
		// handler.
		ItemPurchaseConfig.callbacks = null;

        base.TeardownWindow();
    }

    void CacheReferences()
    {
        _presentationSCI = EB.Util.FindComponentUnder<SharedComponentInstance>(this.gameObject, "PresentationSCI");
        if (_presentationSCI == null)
        {
            EB.Debug.LogError("ItemPurchasePopup > PresentationSCI is missing");
            return;
        }
    }

    IEnumerator DoWindowInitialization()
    {
        if (_presentationSCI == null)
        {
            EB.Debug.LogError("ItemPurchasePopup ? > PresentationSCI is missing");
        }

        yield return EB.Coroutines.Run(this, EB.UIUtils.CreatePresentationSCI(ItemPurchaseConfig.PresentationPrefabPath, _presentationSCI, typeof(ItemPurchasePopupPresentation), false));

        _presentation = EB.Util.FindComponent<ItemPurchasePopupPresentation>(_presentationSCI.gameObject);
        if (_presentation == null)
        {
            EB.Debug.LogError("ItemPurchasePopup > DoWindowInitialization > missing Presentation.");
        }

        _presentation.Init(_data, this);

		BundlePurchasePopup.IItemPurchasePopupCallbacks callbacks = ItemPurchaseConfig.callbacks;
        // += reads the current delegate, combines it and writes it back through the property. A
        // null OnPurchaseComplete at this point adds nothing, and later assignments to this
        // popup's property are not seen by the callbacks.
        callbacks.OnPurchaseComplete += OnPurchaseComplete;
    }

    public void OnPresentationInitComplete()
    {
        // Completes the WindowReady step that the override deferred.
        base.WindowReady();
    }

    public void OnPresentationRecycleComplete()
    {
        // Completes the entry deferred by WindowEnter; it always passes false as the first-entry
        // flag.
        base.WindowEnter(false);
    }

    public void OnCloseButton(GameObject obj)
    {
        if (ItemPurchaseConfig.callbacks != null)
        {
            ItemPurchaseConfig.callbacks.OnCloseClicked(this);
        }
        else
        {
            EB.Debug.LogError("Callbacks not configured!");
        }
    }

    public void OnPricingClicked(GameStorePricing pricing, int quantity)
    {
        if (ItemPurchaseConfig.callbacks != null)
        {
            ItemPurchaseConfig.callbacks.OnPurchaseClicked(this, pricing, quantity);
        }
        else
        {
            EB.Debug.LogError("Callbacks not configured!");
        }
    }
}
