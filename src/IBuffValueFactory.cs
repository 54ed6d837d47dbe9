public interface IBuffValueFactory
{
    /// <summary>
    /// Creates a float value read from the named attribute on the given target.
    /// </summary>
    BuffValue<float> CreateFloatValue(BuffTargetTypes target, string name);
}
