/*
 * Keeps the reward-claim action given to Init and calls it through FuseUtil.SafeInvoke whenever
 * OnRewardClaim fires.
 */
using UnityEngine;

[InjectorClassAttribute("default", null)]
public class ArenaRewardsPopupCallbacks : IArenaRewardsPopupCallbacks 
{
	private EB.Action _onRewardClaim;

	public void Init(EB.Action onRewardClaim)
	{
		_onRewardClaim = onRewardClaim;
	}

	public void OnRewardClaim()
	{
		FuseUtil.SafeInvoke(_onRewardClaim);
	}
}
