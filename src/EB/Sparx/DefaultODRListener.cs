using System.Collections.Generic;
using SOLTALIX.UI.FuseODRBlocker;

namespace EB.Sparx
{
    /// <summary>
    /// Follows the content downloads for the download blocker, which reads it as its model: the
    /// downloader reports each wad it starts, its progress and its end. This build ships all its
    /// content in Resources/, so nothing downloads unless it is reported.
    /// </summary>
    public class DefaultODRListener : IFuseODRBlockerModel
    {
        public class ODRInfo
        {
            public string name;
            public bool required;
        }

        private readonly List<ODRInfo> _queue = new List<ODRInfo>();
        private readonly List<string> _blockingDisabledFor = new List<string>();
        private int _finished;

        public event EB.Action<int, int> OnJobQueueUpdated;
        public event EB.Action<int> OnDownloadProgressUpdated;
        public event EB.Action<ODRInfo> OnDownloadingWadUpdated;
        public event EB.Action<bool> OnDisableBlockUIChanged;

        public void OnDownloadStarted(ODRInfo info)
        {
            _queue.Add(info);
            QueueUpdated();
        }

        public void OnDownloadFinished(ODRInfo info)
        {
            _queue.Remove(info);
            _finished++;
            QueueUpdated();
        }

        /// <summary>
        /// The wad downloading now (the first asked for), or the first required one; null when
        /// there is none.
        /// </summary>
        public ODRInfo GetDownloadingODR(bool onlyRequired)
        {
            return _queue.Find(info => info.required || !onlyRequired);
        }

        public bool HasRequestedODR()
        {
            return _queue.Count > 0;
        }

        /// <summary>
        /// The blocker stops blocking while any reason holds.
        /// </summary>
        public void DisableBlockingForReason(string reason, bool disableBlocking)
        {
            _blockingDisabledFor.Remove(reason);
            if (disableBlocking)
            {
                _blockingDisabledFor.Add(reason);
            }
            FuseUtil.SafeInvoke(OnDisableBlockUIChanged, _blockingDisabledFor.Count > 0);
        }

        private void QueueUpdated()
        {
            if (OnJobQueueUpdated != null)
            {
                OnJobQueueUpdated(_finished, _finished + _queue.Count);
            }
            FuseUtil.SafeInvoke(OnDownloadingWadUpdated, GetDownloadingODR(false));
        }
    }
}
