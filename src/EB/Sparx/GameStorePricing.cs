namespace EB.Sparx
{
    public class GameStorePricing
    {
    }
}
