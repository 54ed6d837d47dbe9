/// <summary>
/// The quality settings the game runs at on this device.
/// </summary>
public static class PerformanceManager
{
    public static ContactShadow.eSHADOW_QUALITY ContactShadowQuality = ContactShadow.eSHADOW_QUALITY.TorsoAndFeet;
}
