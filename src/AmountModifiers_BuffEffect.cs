/// <summary>
/// String names for percent and flat modifiers, each with an ID variant.
/// </summary>
public static class AmountModifiers_BuffEffect
{
	public const string PercentName 	= "mod_percent";
	public const string FlatName 		= "mod_flat";

	public const string IDPercentName	= "mod_id_percent";
	public const string IDFlatName		= "mod_id_flat";
}
