/// <summary>
/// One state of the fight that BattleArbiter runs: entered with its arguments, updated each frame
/// while it is current, and exited when the arbiter switches to another. The plain state does
/// nothing, as the fight's states with no class of their own here (Main, WaitForKnockout, Outro).
/// </summary>
public class BattleArbiterState
{
    public BattleArbiter StateMachine { get; set; }

    public virtual void OnEnter(object initArgs)
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnExit()
    {
    }
}
