public interface IBuffTriggerFactory
{
    /// <summary>
    /// Creates a trigger for the given modifier, with triggerSource choosing the side it listens
    /// to.
    /// </summary>
    BuffTrigger CreateBuffTrigger(BCGStatModifier modifier, string triggerType, BuffTargetTypes triggerSource);
}
