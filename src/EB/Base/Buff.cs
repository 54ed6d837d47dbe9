/*
 * Declares the Buff class in EB.Base, which has no members or state.
 */
namespace EB.Base
{
    public class Buff
    {
    }
}
