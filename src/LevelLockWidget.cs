using UnityEngine;

/// <summary>
/// Covers a feature with its lock until the player reaches the level it opens at. LockID names
/// the lock, so the game can tell whether the player has seen it open.
/// </summary>
public class LevelLockWidget : MonoBehaviour
{
    public string LockID;

    [SerializeField] private GameObject _lockObject;

    public virtual void Init(int minLevel, int playerLevel)
    {
        if (playerLevel >= minLevel)
        {
            Unlock();
        }
        else
        {
            FuseUtil.SafeSetActive(_lockObject, true);
        }
    }

    protected virtual void Unlock()
    {
        FuseUtil.SafeSetActive(_lockObject, false);
    }
}
