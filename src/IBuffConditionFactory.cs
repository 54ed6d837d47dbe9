public interface IBuffConditionFactory
{
    /// <summary>
    /// Builds a condition that compares the target's key with value using op.
    /// </summary>
    BuffCondition CreateCondition(BuffTargetTypes target, string key, BuffConditionOp op, string value);
}
