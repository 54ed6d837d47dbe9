namespace EB.Sparx
{
    /// <summary>
    /// The game's content downloaded on demand (ODR). The server's "odr" section names the data
    /// version it serves, which matches when it is this build's version. Its listener follows the
    /// downloads for the download blocker.
    /// </summary>
    public class ODRManager : SubSystem
    {
        private string _dataVersion;

        public ODRManager()
        {
            Listener = new DefaultODRListener();
        }

        public DefaultODRListener Listener { get; private set; }

        public override void Connect()
        {
            Fetch("odr", data => _dataVersion = Dot.String("dataVersion", data, null));
        }

        public bool HasMatchingODRData()
        {
            return _dataVersion == Version.GetVersion(false);
        }
    }
}
