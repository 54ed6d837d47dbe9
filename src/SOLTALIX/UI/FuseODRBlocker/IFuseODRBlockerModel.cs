using System;

using SOLTALIX;
using SOLTALIX.Sparx;

namespace SOLTALIX.UI.FuseODRBlocker
{
    /// <summary>
    /// Observers subscribe to these events to follow on-demand download progress and whether the
    /// blocking UI is disabled.
    /// </summary>
    public interface IFuseODRBlockerModel
    {
        event Action<int, int> OnJobQueueUpdated;
        event Action<int> OnDownloadProgressUpdated;
        event Action<DefaultODRListener.ODRInfo> OnDownloadingWadUpdated;
        event Action<bool> OnDisableBlockUIChanged;

        DefaultODRListener.ODRInfo GetDownloadingODR(bool onlyRequired);
        bool HasRequestedODR();
        void DisableBlockingForReason(string reason, bool disableBlocking);
    }
}
