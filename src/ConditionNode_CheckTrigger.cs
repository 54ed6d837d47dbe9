/*
 * A leaf condition that succeeds once per trigger: when the blackboard float at TriggerKey equals
 * exactly 1, it resets it to 0 and succeeds, and otherwise it fails.
 */
using UnityEngine;
using BT;

[Node(FriendlyName = "Check Trigger", Path = "Condition/Check Trigger", MaxChildren = 0)]

public class ConditionNode_CheckTrigger : Node
{
	[EB.Serializable("a")]
	public string TriggerKey = string.Empty;
	
	public ConditionNode_CheckTrigger()
	{
	}

	protected override NodeStatus Tick(Tick tick)
	{
		float f = tick.Blackboard.GetFloat(TriggerKey, 0f);
		if (f == 1f)
		{
			tick.Blackboard.SetFloat(TriggerKey, 0f);
			return NodeStatus.Success;
		}
		
		return NodeStatus.Failure;
	}

	public override string GetDebugParamsString()
	{
		return TriggerKey;
	}
}
