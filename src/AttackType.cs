/// <summary>
/// Flags for melee and ranged attacks; setting both bits gives 3.
/// </summary>
[System.Flags]
public enum AttackType
{
	Melee = 1 << 0,
	Ranged = 1 << 1	
}
