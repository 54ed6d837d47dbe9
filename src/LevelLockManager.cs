using System.Collections;

/// <summary>
/// The game's features that are still locked for the player (the server's "levelLocks" section:
/// the ids of the locked features), fetched once the player is logged in. Until then nothing is
/// locked.
/// </summary>
public class LevelLockManager : EB.Sparx.SubSystem
{
    public static LevelLockManager Instance { get; private set; }

    private ArrayList _lockedIds = new ArrayList();

    public override void Initialize(EB.Sparx.Config config)
    {
        Instance = this;
        base.Initialize(config);
    }

    public override void Connect()
    {
        EB.Sparx.Hub.Instance.Request("levelLocks", null, (error, data) =>
        {
            if (error != null)
            {
                EB.Debug.LogError("LevelLockManager > {0}", error);
                return;
            }
            _lockedIds = data as ArrayList ?? new ArrayList();
            State = EB.Sparx.SubSystemState.Connected;
        });
    }

    public bool IsLocked(string id)
    {
        return _lockedIds.Contains(id);
    }
}
