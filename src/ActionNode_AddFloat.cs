/*
 * A leaf action that, when opened, adds two float operands and stores the sum on the blackboard
 * under ResultKey, then succeeds on every tick.
 */
using UnityEngine;
using BT;

[Node(FriendlyName = "Add Float", Path = "Action/Add Float", MaxChildren = 0)]

public class ActionNode_AddFloat : Node
{
	[EB.Serializable("a")]
	public FloatVar A = new FloatVar();
	
	[EB.Serializable("b")]
	public FloatVar B = new FloatVar();
	
	[EB.Serializable("r")]
	public string ResultKey = string.Empty;
	
	public ActionNode_AddFloat()
	{
	}

	protected override void OnAwake(Tick tick)
	{
	}
	
	protected override void Open(Tick tick)
	{
		// Each operand resolves through its own Type, so a constant 2 plus a blackboard key
		// holding 3 stores 5.
		float f = A.GetValue(tick.Blackboard) + B.GetValue(tick.Blackboard);
		tick.Blackboard.SetFloat(ResultKey, f);
	}
	
	protected override NodeStatus Tick(Tick tick)
	{
		return NodeStatus.Success;
	}
	
	public override string GetDebugParamsString()
	{
		return A + " + " + B;
	}
}
