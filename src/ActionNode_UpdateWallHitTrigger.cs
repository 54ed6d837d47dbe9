/*
 * Mirrors whether a player is against a wall into a blackboard float (1 touching, 0 not) for a
 * behaviour tree. OnAwake resolves the controller and resets the trigger to 0; each Tick
 * recomputes contact and writes only when it changes.
 */
using UnityEngine;
using BT;

[NodeAttribute(
	FriendlyName = "Update Wall Hit Trigger",
	Path = "Action/Update Wall Hit Trigger",
	MaxChildren = 0)]
public class ActionNode_UpdateWallHitTrigger : Node
{
	private PlayerController _playerController;
	/// <summary>
	/// Last contact state written; starting false means the first touch writes 1.
	/// </summary>
	private bool _wasTouchingWall = false;

	[EB.Serializable(Tag = "p")]
	[StringFieldOptions( new string[] {"Self","Opponent"} )]
	public string PlayerControllerKey = "Self";

	[EB.Serializable(Tag = "k")]
	public string TriggerKey = "WallHit";

	public ActionNode_UpdateWallHitTrigger()
	{
	}

	protected override void OnAwake(BT.Tick tick)
	{
		_playerController = tick.Blackboard.Get<PlayerController>(PlayerControllerKey, null);
		_wasTouchingWall = false;
		tick.Blackboard.SetFloat(TriggerKey, 0f);
	}

	protected override void OnSleep(BT.Tick tick)
	{
		_playerController = null;
	}

	protected override NodeStatus Tick(BT.Tick tick)
	{
		if (_playerController == null)
		{
			// Hit when the key resolved no controller at awake.
			return NodeStatus.Error;
		}

		// Any positive pinned time counts as touching, even without a reported collision.
		var isTouchingWall =
			tick.Blackboard.GetFloat("TimePinnedAgainstWall", 0f) > 0f ||
			_playerController.IsCollidingWithWall();

		// Writing only on change leaves the value untouched while contact holds.
		if (isTouchingWall != _wasTouchingWall)
		{
			tick.Blackboard.SetFloat(TriggerKey, isTouchingWall ? 1f : 0f);
			_wasTouchingWall = isTouchingWall;
		}

		return NodeStatus.Success;
	}

	public override string GetDebugParamsString()
	{
		return string.Format("player = {0}, trigger = {1}", PlayerControllerKey, TriggerKey);
	}
}
