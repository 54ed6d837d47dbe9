// The types of buffs/debuff.
public enum BuffModTypes
{
	none			= 0,
	/// <summary>
	/// Members are bit flags, so a mask can combine several kinds.
	/// </summary>
	buff			= 1 << 0,
	debuff			= 1 << 1,
	passive			= 1 << 2,
	passive_buff	= 1 << 3,
	passive_debuff	= 1 << 4,
}
