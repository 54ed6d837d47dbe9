/*
 * Model contract for the ODR blocker: events for job queue counts, download progress, the item
 * being downloaded and blocking changes, plus queries on requested downloads.
 */
using System;

using SOLTALIX;
using EB.Sparx;

namespace SOLTALIX.UI.FuseODRBlocker
{
    public interface IFuseODRBlockerModel
    {
        event EB.Action<int, int> OnJobQueueUpdated;
        event EB.Action<int> OnDownloadProgressUpdated;
        event EB.Action<DefaultODRListener.ODRInfo> OnDownloadingWadUpdated;
        event EB.Action<bool> OnDisableBlockUIChanged;

        DefaultODRListener.ODRInfo GetDownloadingODR(bool onlyRequired);
        bool HasRequestedODR();
        /// <summary>
        /// Blocking is switched per reason string, so separate callers can each disable it under
        /// their own reason.
        /// </summary>
        void DisableBlockingForReason(string reason, bool disableBlocking);
    }
}
