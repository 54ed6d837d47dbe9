using UnityEngine;

/// <summary>
/// A contestant's card on the PvP matchup screen, which moves it through the matchup's states:
/// choosing the opponent, ordering the heroes, then locked in for the fights.
/// </summary>
public abstract class PVPContestantItem : MonoBehaviour
{
    public enum State
    {
        OpponentSelect,
        HeroOrderSelect,
        LockedIn
    }

    /// <summary>
    /// completed runs once the card shows the state.
    /// </summary>
    public void SetState(State state, bool skipAnim, EB.Action completed = null)
    {
        switch (state)
        {
            case State.OpponentSelect:
                SetOpponentSelectState(skipAnim, completed);
                break;
            case State.HeroOrderSelect:
                SetHeroOrderSelectState(skipAnim, completed);
                break;
            default:
                SetLockedInState(skipAnim, completed);
                break;
        }
    }

    protected abstract void SetOpponentSelectState(bool skipAnim, EB.Action completed = null);

    protected abstract void SetHeroOrderSelectState(bool skipAnim, EB.Action completed = null);

    protected abstract void SetLockedInState(bool skipAnim, EB.Action completed = null);
}
