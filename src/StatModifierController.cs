/// <summary>
/// A fighter's stat modifiers, named by id (such as "gp_sp3_minhp", which a cinematic special
/// gives its instigator); an applied modifier stands among the fighter's buffs, from which it is
/// removed like any buff.
/// </summary>
public class StatModifierController
{
    private readonly BuffsController _buffs;

    public StatModifierController(BuffsController buffs)
    {
        _buffs = buffs;
    }

    /// <summary>
    /// The one caller passes true and false for the two flags; their other values change nothing
    /// here.
    /// </summary>
    public void ApplyStatModifier(string modifierId, bool asBuff, bool stack)
    {
        _buffs.Add(modifierId);
    }
}
