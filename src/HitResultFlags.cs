/*
 * Describes one hit's outcome as bit flags, so several can hold at once, e.g. Hit|Crit = 1 + 32 =
 * 33.
 */
using System;

[Flags]
public enum HitResultFlags
{
	None = 0,
	Hit = (1 << 0),
	Missed = (1 << 1),
	Blocked = (1 << 2),
	IgnoreDamage = (1 << 3),
	IgnoreHitReaction = (1 << 4),
	/// <summary>
	/// Sets both ignore bits together: 8 | 16 = 24.
	/// </summary>
	Invulnerable = IgnoreDamage | IgnoreHitReaction,
	Crit = (1 << 5),
	PerfectBlock = (1 << 6),
	LastHit = (1 << 7),
	Projectile = (1 << 8),
	Avoided = (1 << 9),
	Evaded = (1 << 10),
	Cancelled = (1 << 11),
	Reflected = (1 << 12),
	InitiallyFacing = (1 << 13),
	Grounded = (1 << 14)
}
