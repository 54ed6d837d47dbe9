/// <summary>
/// The exit state of BattleArbiter
/// </summary>
public class BattleArbiterExitState : BattleArbiterState
{
    // -------------------------------------------
    public override void OnEnter(object initArgs)
    {
        // Unpause and clean up first; Destroy only takes effect at the end of the frame.
        this.StateMachine.TogglePaused(false, true);
        this.StateMachine.Cleanup();

        // Destroy BattleArbiter gameObject
        UnityEngine.Object.Destroy(this.StateMachine.gameObject);
    }
}
