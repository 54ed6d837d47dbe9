namespace EB.Sparx
{
    /// <summary>
    /// The player's resources (gold, energy, xp...), from the server's "resources" section. Each
    /// fill raises OnResourceChange with the new status.
    /// </summary>
    public class ResourcesManager : SubSystem
    {
        public event EB.Action<ResourcesStatus> OnResourceChange;

        public ResourcesStatus Status { get; private set; }

        public override void Connect()
        {
            Fetch("resources", data =>
            {
                Status = new ResourcesStatus(data);
                FuseUtil.SafeInvoke(OnResourceChange, Status);
            });
        }

        /// <summary>
        /// The resource's amount now, growth included; 0 for a resource the server did not name.
        /// </summary>
        public long GetAmount(string name)
        {
            ResourcesType type = Status != null ? Status.Types.Find(t => t.Name == name) : null;
            return type != null ? type.EstimateAmount() : 0;
        }
    }
}
