/// <summary>
/// What a flash sale popup is opened with; the provider's interface names it and nothing fills it.
/// </summary>
public class FlashSaleParameters
{
}
