/*
 * Tracks a keyed set of download items and runs the pending ones one after another on a background
 * task, moving each item through its states. Items are registered first. StartDownloadsAsync then
 * finishes Merged items, downloads Configured items in sequence, and marks any Configured items
 * left after a stop as Terminated. It coordinates with DownloadManager through two shared signals.
 * DownloadStopped is reset while a run is in progress and set when the run ends.
 * NotificationCancelled is set whenever a completion goes unreported because notifications are
 * off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Enums;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Sync;

namespace Common.Infrastructure.Cache
{
    public class CacheDownloadItem
    {
        #region Properties

        private long _cacheID;
        private bool _notificationsEnabled;

        /// <summary>
        /// Entries are added under the key passed to RegisterDownload, but
        /// UnregisterDownloadsByStates removes them by each item's InnerCacheID, so the two are
        /// expected to match.
        /// </summary>
        private readonly IDictionary<long, IDownloadItem> DownloadItems = new Dictionary<long, IDownloadItem>();

        /// <summary>
        /// Setting this to false during a run stops it before the next item starts; the item
        /// already downloading still finishes.
        /// </summary>
        public bool IsDownloading { get; set; }
        public bool NotificationsEnabled
        {
            get => _notificationsEnabled;
            set
            {
                _notificationsEnabled = value;
                // Turning notifications back on clears the NotificationCancelled signal.
                if (_notificationsEnabled)
                {
                    DownloadManager.NotificationCancelled.Reset();
                }
            }
        }

        #endregion

        #region Constructors

        public CacheDownloadItem(long id)
        {
            this._cacheID = id;
        }

        #endregion

        #region Public methods

        public void RegisterDownload(long key, IDownloadItem download)
        {
            // A new key starts as Configured, so the next run downloads it.
            if (!DownloadItems.ContainsKey(key))
            {
                download.State = DownloadItemState.Configured;
                DownloadItems[key] = download;
                return;
            }

            // Replacing a completed entry marks the new item Merged: it is not downloaded again,
            // but it is reported as completed at the start of the next run.
            if (DownloadItems[key].State == DownloadItemState.Completed)
            {
                download.State = DownloadItemState.Merged;
            }

            // Replacing a terminated entry queues it again; for any other existing state the new
            // item keeps the State it arrived with.
            if (DownloadItems[key].State == DownloadItemState.Terminated)
            {
                download.State = DownloadItemState.Configured;
            }

            DownloadItems[key] = download;
        }

        public void UnregisterDownloadsByStates(IEnumerable<DownloadItemState> states)
        {
            // The matches are copied to a list first, because removing from the dictionary while
            // enumerating its values would throw.
            var removeList = DownloadItems.Values.Where(dwnld => states.Contains(dwnld.State)).ToList();

            foreach (var item in removeList)
            {
                DownloadItems.Remove(item.InnerCacheID);
            }
        }

        public void StartDownloadsAsync(Action callback, Action<long> itemCallback = null)
        {
            IsDownloading = true;
            DownloadManager.DownloadStopped.Reset();
            // Merged items are finished synchronously on the caller's thread, before the
            // background work starts.
            this.CompleteMergedItems();

            Task.Run(async () =>
            {
                foreach (var item in DownloadItems.Values.Where(m => m.State == DownloadItemState.Configured))
                {
                    // Checked before each item, so a stop request takes effect between downloads.
                    if (!IsDownloading)
                    {
                        break;
                    }
                    await item.Download().ConfigureAwait(false);
                    item.State = DownloadItemState.Completed;
                    if (NotificationsEnabled)
                    {
                        item.NotifyAboutCompletion();
                        itemCallback?.Invoke(item.InnerCacheID);
                    }
                    else
                    {
                        DownloadManager.NotificationCancelled.Set();
                    }
                }

                // After a stop, items still Configured become Terminated, so registering them
                // again queues them again.
                this.TerminateConfiguredItems();
                // The final callback fires only if notifications are still on when the run ends.
                if (callback != null && NotificationsEnabled)
                {
                    callback();
                }

                // IsDownloading is cleared before the signals are set, so code waiting on
                // DownloadStopped sees it as false.
                IsDownloading = false;
                DownloadManager.DownloadStopped.Set();
                DownloadManager.NotificationCancelled.Set();
            });
        }

        public void ClearCache()
        {
            this.DownloadItems.Clear();
        }

        #endregion

        #region Private methods

        private void CompleteMergedItems()
        {
            var items = this.DownloadItems.Values.Where(item => item.State == DownloadItemState.Merged);
            foreach (var item in items)
            {
                item.State = DownloadItemState.Completed;
                if (NotificationsEnabled)
                {
                    item.NotifyAboutCompletion();
                }
                else
                {
                    DownloadManager.NotificationCancelled.Set();
                }
            }
        }

        private void TerminateConfiguredItems()
        {
            var items = this.DownloadItems.Values.Where(item => item.State == DownloadItemState.Configured);
            foreach (var item in items)
            {
                item.State = DownloadItemState.Terminated;
            }

        }
        #endregion
    }
}
