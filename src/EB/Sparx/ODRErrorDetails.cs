/*
 * Holds why a content download failed as an enum code; ODRAllWadsError adds the bytes the full
 * download needs.
 */
namespace EB.Sparx
{
    /// <summary>
    /// Why a content download failed.
    /// </summary>
    public class ODRErrorDetails
    {
        public enum ODRError
        {
            ODRError_Unknown,
            ODRError_AllWadsDiskSpace
        }

        public ODRError _odrError;

        public ODRErrorDetails(ODRError odrError)
        {
            _odrError = odrError;
        }
    }
}
