/*
 * Answers whether a social hub state, by name, is enabled by tuning.
 */
namespace SOLTALIX.UI.Social
{
    public interface ISocialHubStateTuningDataProvider
    {
        bool IsSocialStateEnabledByTuning(string stateName);
    }
}
