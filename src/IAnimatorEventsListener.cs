/*
 * Callbacks for animator state enter, re-enter, update and exit, each given the state's full,
 * short and tag hashes.
 */
using UnityEngine;

public interface IAnimatorEventsListener
{
	void OnAnimationStateEnter(
		AnimatorStateInfo stateInfo, 
		int fullStateHash, 
		int shortStateHash, 
		int tagHash);

	/// <summary>
	/// Exit gets only the hashes, with no AnimatorStateInfo.
	/// </summary>
	void OnAnimationStateExit(
		int fullStateHash,
		int shortStateHash,
		int tagHash);

	void OnAnimationStateReEnter(
		AnimatorStateInfo stateInfo,
		int fullStateHash,
		int shortStateHash,
		int tagHash);

	void OnAnimationStateUpdate(
		AnimatorStateInfo stateInfo,
		int fullStateHash,
		int shortStateHash,
		int tagHash);
}
