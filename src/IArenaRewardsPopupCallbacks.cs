/*
 * Reward claim callbacks: Init takes a claim action, and OnRewardClaim handles a claim.
 */
using System;
using EB.Sparx;

public interface IArenaRewardsPopupCallbacks
{
    void Init(EB.Action onRewardClaim);
    void OnRewardClaim();
}
