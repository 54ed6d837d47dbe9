/*
 * Flash sale offer data: settable parameters and active offer, and queries on the name, pricing,
 * featured items, one-time and expiry state and offered items. It also handles closing, telemetry,
 * accepting, completing and dismissing offers.
 */
using System;
using System.Collections.Generic;
using EB.Sparx;

public interface IFlashSaleDataProvider
{
	FlashSaleParameters Data { get; set; }
	Offer ActiveOffer { get; set; }

	string GetPresentationPrefabPath();

	string GetOfferName();
	GameStorePricing GetFirstGameStorePricing();
	bool IsFeatured(RedeemerItem item);
	bool IsGamestorePricingAvailable();
	void SetPurchased();
	bool IsOneTimeOffer();
	bool IsExpired();
	int GetExpireTime();
	bool IsOfferItemsAvailable();
    List<RedeemerItem> GetOfferedItems();
	bool IsDataAvailable();
	Offer GetFirstOffer();
	List<Offer> GetOffers();

	void OnClose();
    void SendTelemetryEvent(Offer offer);
	/// <summary>
	/// Accept handlers report through a callback taking a string and an item list.
	/// </summary>
	void OnOfferAccepted(EB.Action<string, List<RedeemerItem>> cb);
	void OnGameStoreOfferAccepted(EB.Action<string, List<RedeemerItem>> cb);
	void OnOfferPurchaseCompleted();
	void OnDismissConfirmed(EB.Action<string> cb);
	/// <summary>
	/// Takes the error text together with an action.
	/// </summary>
	void HandleTransactionError(string error, EB.Action cb);
}
