/// <summary>
/// Single-bit attack levels that can be combined; Special and Normal group them into two sets.
/// </summary>
[System.Flags]
public enum AttackLevel
{
	None	= 0,
	Light	= 1 << 0,
	Medium	= 1 << 1,
	Heavy	= 1 << 2,
	Ranged	= 1 << 3,
	Special1= 1 << 4,
	Special2= 1 << 5,
	Special3= 1 << 6,

	Special	= Special1 | Special2 | Special3,
	Normal	= Light | Medium | Heavy | Ranged
}
