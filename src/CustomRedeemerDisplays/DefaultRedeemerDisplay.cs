namespace CustomRedeemerDisplays
{
    /// <summary>
    /// The redeemer display used for any item that has no display of its own.
    /// </summary>
    public class DefaultRedeemerDisplay : RedeemerDisplay
    {
    }
}
