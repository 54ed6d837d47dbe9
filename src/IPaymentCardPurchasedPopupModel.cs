/*
 * Contract for the purchased-card popup's model: binds presentation events, gives its prefab path
 * and accepts popup parameters.
 */
#region interface
public interface IPaymentCardPurchasedPopupModel
{
    void Setup(PaymentCardPurchasedPopupPresentation.PresentationEvents presentationBinding);
    string GetPresentationPrefabPath();
    void SetData(PaymentCardPurchasedPopup.Parameters config);
}
#endregion
