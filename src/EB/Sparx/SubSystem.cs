namespace EB.Sparx
{
    public enum SubSystemState
    {
        NotConnected,
        Initialized,
        Connected,
        Operational
    }

    /// <summary>
    /// What the game gives the hub when it starts.
    /// </summary>
    public class Config
    {
    }

    /// <summary>
    /// One manager of the hub: initialized once, then connected after login and disconnected on
    /// logout.
    /// </summary>
    public abstract class SubSystem
    {
        public SubSystemState State { get; protected set; }

        public virtual void Initialize(Config config)
        {
            State = SubSystemState.Initialized;
        }

        public virtual void Connect()
        {
        }

        public virtual void Disconnect(bool isLogout)
        {
            State = SubSystemState.NotConnected;
        }

        public virtual void Dispose()
        {
        }
    }
}
