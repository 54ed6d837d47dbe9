/*
 * Declares the DialogueEntry class in EB.Missions, which has no members or state.
 */
namespace EB.Missions
{
    public class DialogueEntry
    {
    }
}
