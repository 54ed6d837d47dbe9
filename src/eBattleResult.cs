/// <summary>
/// Outcome of a battle: none, won, lost, or one of several failure cases.
/// </summary>
public enum eBattleResult
{
    NONE,
    WON,
    LOST,
    DISCONNECT,
    CRASH,
    TIMEOUT,
    UNKNOWN
}
