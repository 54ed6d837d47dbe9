namespace EB.Sparx
{
    /// <summary>
    /// The player's level in each levelled resource (xp...), from the server's "levelRewards"
    /// section. Each fill raises OnLevelChange with the new status.
    /// </summary>
    public class LevelRewardsManager : SubSystem
    {
        public event EB.Action<LevelRewardsStatus> OnLevelChange;

        public LevelRewardsStatus Status { get; private set; }

        public override void Connect()
        {
            Fetch("levelRewards", data =>
            {
                Status = new LevelRewardsStatus(data);
                FuseUtil.SafeInvoke(OnLevelChange, Status);
            });
        }
    }
}
