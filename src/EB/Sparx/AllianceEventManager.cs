/*
 * Declares an alliance event manager holding an empty nested StateUpdate type.
 */
namespace EB.Sparx
{
    public class AllianceEventManager
    {
        public class StateUpdate
        {
        }
    }
}
