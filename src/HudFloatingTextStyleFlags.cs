/// <summary>
/// Floating HUD text styles; bit 0 marks the critical or perfect variants, e.g. SpecialCritical =
/// 3.
/// </summary>
public enum HudFloatingTextStyleFlags
{
    Normal = 0,
    NormalCritical = 1,
    Special = 1 << 1,
    SpecialCritical = (1 << 1) | 1,
    Blocked = 1 << 2,
    BlockedPerfect = (1 << 2) | 1,
    Healing = 6,
    Damage = 7,
    Fury = 8,
    Weakness = 9
}
