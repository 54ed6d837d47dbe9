using System;
using SOLTALIX.Sparx;

public interface IArenaRewardsPopupCallbacks
{
    /// <summary>
    /// Stores the claim action, which OnRewardClaim then triggers.
    /// </summary>
    void Init(SOLTALIX.Action onRewardClaim);
    void OnRewardClaim();
}
