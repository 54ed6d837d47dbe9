/// <summary>
/// The payment-cards popup's view. Only its model's declaration names it, with the events it binds.
/// </summary>
public class PaymentCardsPopupPresentation
{
    public class PaymentCardsPopupPresentationEvents
    {
    }
}
