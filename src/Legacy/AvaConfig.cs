/*
 * An AvA configuration with no members; AVAQuestResult's constructor receives one.
 */
namespace Legacy
{
    public class AvaConfig
    {
    }
}
