/*
 * Static registry of download caches keyed by a long, with each cache holding its downloads by
 * inner cache ID. Before a download is registered or a cache is terminated, FreezeDownloads tells
 * the cache that is downloading to stop and blocks until DownloadStopped is signaled. Starting a
 * cache first prunes its finished items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Enums;
using Common.Infrastructure.Cache;
using Common.Infrastructure.Interfaces;

namespace Common.Infrastructure.Sync
{
    public static class DownloadManager
    {
        /// <summary>
        /// Both events start signaled, so the first WaitOne returns at once and consumes the
        /// signal; later waits block until Set is called.
        /// </summary>
        public static AutoResetEvent DownloadStopped = new AutoResetEvent(true);
        public static AutoResetEvent NotificationCancelled = new AutoResetEvent(true);
        private static readonly IDictionary<long, CacheDownloadItem> Caches = new Dictionary<long, CacheDownloadItem>();

        public static void RegisterDownload(long key, IDownloadItem download)
        {
            FreezeDownloads();

            if (!Caches.ContainsKey(key))
            {
                Caches[key] = new CacheDownloadItem(key);
            }

            Caches[key].RegisterDownload(download.InnerCacheID, download);
        }

        /// <summary>
        /// Unknown keys are ignored; if the cache is mid-download, the caller blocks on
        /// NotificationCancelled after the flag is changed.
        /// </summary>
        public static void SetNotificationEnabled(long key, bool isEnabled)
        {
            if (Caches.ContainsKey(key))
            {
                Caches[key].NotificationsEnabled = isEnabled;
                if (Caches[key].IsDownloading)
                {
                    NotificationCancelled.WaitOne();
                }
            }
        }

        public static void StartDownloadsAsync(long key, Action callback = null, Action<long> itemCallback = null)
        {
            if (Caches.ContainsKey(key))
            {
                // Completed and terminated items are dropped so they are not started again.
                Caches[key].UnregisterDownloadsByStates(new[] { DownloadItemState.Completed, DownloadItemState.Terminated });
                Caches[key].StartDownloadsAsync(callback, itemCallback);
            }
        }

        public static void TerminateDownloads(long key)
        {
            FreezeDownloads();

            // Remove cache
            if (Caches.ContainsKey(key))
            {
                Caches[key].ClearCache();
                Caches.Remove(key);
            }
        }

        public static void FlushCaches()
        {
            // Clear all caches
            Caches.Values.All(
                cache =>
                {
                    cache.ClearCache();
                    return true;
                });

            // Reset all caches
            Caches.Clear();
        }

        public static void FreezeDownloads()
        {
            // Only the first cache that is downloading is stopped and waited for.
            var currentlyDownloadingCache = Caches.Values.FirstOrDefault(cache => cache.IsDownloading);
            if (currentlyDownloadingCache != null)
            {
                currentlyDownloadingCache.IsDownloading = false;
                DownloadStopped.WaitOne();
            }
        }
    }
}
