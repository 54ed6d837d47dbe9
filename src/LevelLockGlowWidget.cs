using UnityEngine;

/// <summary>
/// Shows a glow animation if the lock is being seen for the first time
/// </summary>
public class LevelLockGlowWidget : LevelLockWidget
{
    [SerializeField] private GameObject _glowObject;

    /// <summary>
    /// Hides the glow before the base Init, which may call Unlock and turn the glow back on.
    /// </summary>
    public override void Init(int minLevel, int playerLevel)
    {
        FuseUtil.SafeSetActive(_glowObject, false);
        base.Init(minLevel, playerLevel);
    }

    protected override void Unlock()
    {
        // Marks the lock as seen before glowing, so later unlocks of the same LockID show no glow.
        if (!Profile.Instance.HasSeenUnlock(LockID))
        {
            Profile.Instance.SetUnlockSeen(LockID, true);
            FuseUtil.SafeSetActive(_glowObject, true);
        }

        base.Unlock();
    }
}
