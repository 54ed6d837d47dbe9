/// <summary>
/// The payment-cards popup. Only its model's declaration names it, with the settings it opens on.
/// </summary>
public class PaymentCardsPopup
{
    public class Settings
    {
    }
}
