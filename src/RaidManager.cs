/// <summary>
/// The raid the player runs, from the server's "raid" section ({"activeRaid": quest}); none until
/// the player is logged in.
/// </summary>
public class RaidManager : EB.Sparx.SubSystem
{
    public static RaidManager Instance { get; private set; }

    public Quests.ActiveQuest activeRaid { get; private set; }

    public override void Initialize(EB.Sparx.Config config)
    {
        Instance = this;
        base.Initialize(config);
    }

    public override void Connect()
    {
        Fetch("raid", data =>
        {
            var raid = EB.Dot.Object("activeRaid", data, null);
            activeRaid = raid != null ? new Quests.ActiveQuest(new Legacy.ActiveQuest(raid)) : null;
        });
    }

    public override void Disconnect(bool isLogout)
    {
        activeRaid = null;
        base.Disconnect(isLogout);
    }
}
