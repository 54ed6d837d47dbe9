/// <summary>
/// String keys for effect-accuracy modifiers: percent and flat, each also in a per-ID form.
/// </summary>
public static class EffectAccuracy_BuffEffect
{ 
    public const string PercentName = "effect_accuracy";
    public const string FlatName = "effect_accuracy_flat";
    public const string IDPercentName = "effect_accuracy_id";
    public const string IDFlatName = "effect_accuracy_id_flat";
}
