/*
 * Contract for the payment-cards popup model: binds presentation events, gives its prefab path,
 * and fetches data with a completion callback and popup settings.
 */
using System;

#region interface
public interface IPaymentCardsPopupModel
{
    string GetPresentationPrefabPath();
    void Setup(PaymentCardsPopupPresentation.PaymentCardsPopupPresentationEvents presentationBinding);
    void FetchData(EB.Action OnCompleteFallback, PaymentCardsPopup.Settings jumpToSubscription);
}
#endregion
