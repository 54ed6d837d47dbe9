/// <summary>
/// The view of the payment-card purchased popup. Only its model's declaration names it, with the
/// events it binds.
/// </summary>
public class PaymentCardPurchasedPopupPresentation
{
    public class PresentationEvents
    {
    }
}
