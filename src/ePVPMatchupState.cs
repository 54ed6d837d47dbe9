/// <summary>
/// Three matchup states: none, inprogress and resolved.
/// </summary>
public enum ePVPMatchupState
{
    none,
    inprogress,
    resolved
}
