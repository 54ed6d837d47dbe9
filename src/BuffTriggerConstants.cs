/// <summary>
/// Holds the string names of buff trigger events: start, pre-start, ability and type activation or
/// expiry, and buff immunity.
/// </summary>
public static class BuffTriggerConstants
{
    public const string kOnStart = "onStart";
    public const string kOnPreStart = "onPreStart";
    public const string kOnAbilityActivate = "onAbilityActivate";
    public const string kOnAbilityExpiry = "onAbilityExpiry";
    public const string kOnTypeActivate = "onTypeActivate";
    public const string kOnTypeExpiry = "onTypeExpiry";
    public const string kOnBuffImmune = "onBuffImmune";
}
