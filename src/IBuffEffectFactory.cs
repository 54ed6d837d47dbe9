public interface IBuffEffectFactory
{
    /// <summary>
    /// paramStr is optional and defaults to null for effects that take no parameters.
    /// </summary>
    BuffEffect CreateBuffEffect(string type, BuffModTypes modType, string paramStr = null);
}
