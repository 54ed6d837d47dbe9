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

        /// <summary>
        /// Fills the manager from its section of the server's document; from then on it is
        /// Operational.
        /// </summary>
        protected void Fetch(string section, EB.Action<System.Collections.Hashtable> fill)
        {
            Hub.Instance.Request(section, null, (error, data) =>
            {
                if (error != null)
                {
                    EB.Debug.LogError("{0} > {1}", section, error);
                    return;
                }
                State = SubSystemState.Operational;
                fill(data as System.Collections.Hashtable);
            });
        }

        /// <summary>
        /// Whether a call to the server succeeded; a failure is logged under the manager's name.
        /// </summary>
        protected bool Succeeded(string error)
        {
            if (error != null)
            {
                EB.Debug.LogError("{0} > {1}", GetType().Name, error);
            }
            return error == null;
        }
    }
}
