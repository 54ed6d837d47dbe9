/*
 * Declares a class in the Quests namespace with no fields, methods or behaviour.
 */
namespace Quests
{
    public class AveResult
    {
    }
}
