/*
 * Clears the level-up, rank-up and forge animator booleans whenever the animator leaves the state
 * this behaviour is attached to.
 */
using UnityEngine;

public class LevelUpResetAnimParameter : StateMachineBehaviour
{
	int levelUpHash = Animator.StringToHash( "doLevelUp" );
	int rankUpHash = Animator.StringToHash( "doRankUp" );
	int forgeHash = Animator.StringToHash( "doForge" );

	public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		// All three flags are reset on every exit, whichever one led into this state.
		animator.SetBool( levelUpHash, false );
		animator.SetBool( rankUpHash, false );
		animator.SetBool( forgeHash, false );
	}
}
