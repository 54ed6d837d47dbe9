/*
 * Declares a presentation class with no fields, methods or behaviour of its own.
 */
namespace Quests.Presentation
{
    public class QuestCard
    {
    }
}
