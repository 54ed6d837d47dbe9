/// <summary>
/// Holds two enums. Class puts core classes in bits 0–5, extras in bits 6–7 and roles in bits
/// 16–18, so bitwise OR can join a class and a role, e.g. tact|def = 2 + 131072 = 131074.
/// StatModifierAttributes numbers stat kinds from None = 0 up to Armor = 11.
/// </summary>
public static class CharacterMetaData
{
    public enum Class
    {
        none = 0,

        // Core
        braw = (1 << 0),
        tact = (1 << 1),
        scou = (1 << 2),
        demo = (1 << 3),
        warr = (1 << 4),
        tech = (1 << 5),

        // Extra
        generic = (1 << 6),
        superior = (1 << 7),

        // Roles
        off = (1 << 16),
        def = (1 << 17),
        uti = (1 << 18)
    };

    public enum StatModifierAttributes
    {
        None = 0,
        HP,
        Attack,
        Mana,
        ManaGain,
        BlockProficiency,
        PerfectBlockChance,
        MaxHP,
        CritChance,
        CritDamage,
        StunChance,
        Armor
    };
}
