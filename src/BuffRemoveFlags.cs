/// <summary>
/// Kinds of buff removal, numbered sequentially from purify as 0 to ability as 6.
/// </summary>
public enum BuffRemoveFlags
{
	purify,
	purge,
	nullify,
	remove,
	expire,
	replace,
	ability
}
