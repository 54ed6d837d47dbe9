public class HitResultData
{
    public AttackLevel AttackLevel;
    public int OriginalInstigatorId;
    public int InstigatorId;
    public int TargetId;
    public HitResultFlags Flags;
    public int HitIndex;

    /// <summary>
    /// Set when the hit is resolved: whether it emptied the target's health.
    /// </summary>
    public bool IsDeathBlow { get; set; }
}
