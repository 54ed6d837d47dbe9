 
/// <summary>
/// Defines string keys for AI aggressiveness, passiveness and rage values, a fixed count of three
/// rage levels, and a nested stat name for tracking rage changes.
/// </summary>
public static class AIConstants
{
	public const string Aggressiveness		= "Aggressiveness";
	public const string Passiveness			= "Passiveness";

	public const int NumRageLevels = 3;

	public const string RageGainModifier	= "RageGainModifier";
	public const string RageLossModifier	= "RageLossModifier";
	public const string Rage				= "Rage";
	public const string RageLowThreshold	= "RageLowThreshold";
	public const string RageHighThreshold	= "RageHighThreshold";
	public const string RageMin				= "RageMin";
	public const string RageMax				= "RageMax";

	/// <summary>
	/// Stat names here use lower-case underscore strings, unlike the PascalCase keys above.
	/// </summary>
	public static class Stats
	{
		public const string RageChanges 	= "ai_rage_changes";
	}
}
