/// <summary>
/// The popup shown once a payment card is bought. Only its model's declaration names it, with its
/// parameters.
/// </summary>
public class PaymentCardPurchasedPopup
{
    public class Parameters
    {
    }
}
