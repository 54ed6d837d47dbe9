/// <summary>
/// String keys for duration modifiers: percent and flat, each also in a per-ID form.
/// </summary>
public static class DurationModifiers_BuffEffect
{
    public const string PercentName = "duration_percent";
    public const string FlatName = "duration_flat";
    public const string IDPercentName = "duration_id_percent";
    public const string IDFlatName = "duration_id_flat";
}
