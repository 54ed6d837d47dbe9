/*
 * Declares an empty store buy-order type in the Sparx namespace.
 */
namespace EB.Sparx
{
    public class GameStoreBuyOrder
    {
    }
}
