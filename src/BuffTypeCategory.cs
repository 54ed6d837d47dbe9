/*
 * Buff categories as bit flags, so values combine, e.g. Offensive|Defensive = 6.
 */
using System;

[Flags]
public enum BuffTypeCategory
{
    None = (1 << 0),
    Offensive = (1 << 1),
    Defensive = (1 << 2),
    Utility = (1 << 3)
}
