namespace EB.Sparx
{
    /// <summary>
    /// A failure of the download of all the content at once, with the bytes it needs.
    /// </summary>
    public class ODRAllWadsError : ODRErrorDetails
    {
        public long _allWadsSpace;

        public ODRAllWadsError(ODRError odrError, long allWadsSpace) : base(odrError)
        {
            _allWadsSpace = allWadsSpace;
        }
    }
}
