/// <summary>
/// Buff outcomes, numbered from Failed as 0 to Success as 3.
/// </summary>
public enum BuffResult
{
	Failed,
	Filtered,
	NoEffect,
	Success
}
