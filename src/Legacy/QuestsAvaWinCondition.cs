/*
 * An AvA win condition with no members; AVAQuestCondition's constructor receives one.
 */
namespace Legacy
{
    public class QuestsAvaWinCondition
    {
    }
}
