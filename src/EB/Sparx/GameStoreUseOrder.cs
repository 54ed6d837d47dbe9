/*
 * Declares an empty store use-order type in the Sparx namespace.
 */
namespace EB.Sparx
{
    public class GameStoreUseOrder
    {
    }
}
