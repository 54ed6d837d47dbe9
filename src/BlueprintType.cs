/// <summary>
/// Blueprint kinds as distinct bits from 2 to 16, with none as 0.
/// </summary>
public enum BlueprintType
{
	none			= 0,
	blueprint		= 1 << 1,
	evolve			= 1 << 2,
	enhance			= 1 << 3,
	events			= 1 << 4,
}
