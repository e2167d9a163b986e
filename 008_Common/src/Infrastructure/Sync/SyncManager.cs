/*
 * Watches server reachability in an endless background loop and triggers a data sync while online.
 * Every 5 seconds the loop asks BaseApiService for the status and raises NetworkStatusChanged once
 * a status has repeated twice. When online, it queues a SyncDataItem through UploadManager. That
 * item resolves the SyncManager registered in IoC.Container and calls its virtual SyncDataAsync.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Common.Api.Abstract;
using Common.Enums;
using Common.Infrastructure.Interfaces;

namespace Common.Infrastructure.Sync
{
    public class SyncManager
    {
        public event EventHandler NetworkStatusChanged;

        private const int ConnectionStatusCheckingInterval = 5000;

        private const int AttemptsBeforeNotice = 2;

        private Task _networkStatusCheckingTask;

        public NetworkStatus NetworkStatus { get; private set; }

        public async Task<bool> RunSyncDataAsync(bool shouldCheckServerReachability)
        {
            return await UploadManager.UploadAsync(new SyncDataItem(shouldCheckServerReachability)).ConfigureAwait(false);
        }

        protected void RunNetworkStatusChecking()
        {
            // A loop is started when none exists. A live loop is not started twice, because the
            // proxy task that Task.Run returns for an async lambda reports WaitingForActivation
            // while the loop runs. A loop that ended Canceled or Faulted is not restarted either.
            var networkCheckingTaskStatus = _networkStatusCheckingTask?.Status;
            if (networkCheckingTaskStatus != TaskStatus.Canceled
                && networkCheckingTaskStatus != TaskStatus.Faulted
                && networkCheckingTaskStatus != TaskStatus.WaitingForActivation)
            {
                _networkStatusCheckingTask = CheckNetworkStatusAsync();
            }
        }

        private Task CheckNetworkStatusAsync()
        {
            return Task.Run(async () =>
            {
                int networkChangesCounter = 0;
                while (true)
                {
                    await Task.Delay(ConnectionStatusCheckingInterval).ConfigureAwait(false);

                    // While checking is off, the loop still sleeps 5 seconds per pass, so it
                    // resumes within one interval after checking is turned back on.
                    if (!BaseAppSettings.Instance.NeedToCheckConnectionStatus)
                    {
                        continue;
                    }
                    var previousNetworkStatus = NetworkStatus;
                    NetworkStatus = await BaseApiService
                        .CheckServerReachabilityAsync(ConnectionStatusCheckingInterval).ConfigureAwait(false);

                    // The counter counts repeats of the same status. A new status resets it to 0,
                    // the first repeat makes it 1, and the second repeat makes it 2 and raises the
                    // event; further repeats go past 2 without raising it.
                    if (previousNetworkStatus != NetworkStatus)
                    {
                        networkChangesCounter = 0;
                    }
                    else if (++networkChangesCounter == AttemptsBeforeNotice)
                    {
                        NetworkStatusChanged?.Invoke(this, EventArgs.Empty);
                    }

                    if (NetworkStatus == NetworkStatus.Online)
                    {
                        var shouldShowSyncError = await RunSyncDataAsync(false).ConfigureAwait(false);
                        // A true sync result before the status has settled raises the event early
                        // and sets the counter to 2, so the second repeat does not raise it again.
                        if (shouldShowSyncError && networkChangesCounter < AttemptsBeforeNotice)
                        {
                            networkChangesCounter = AttemptsBeforeNotice;
                            NetworkStatusChanged?.Invoke(this, EventArgs.Empty);
                        }
                    }
                }
                // ReSharper disable once FunctionNeverReturns
            });
        }

        /// <summary>
        /// The base version does nothing and reports true.
        /// </summary>
        protected virtual Task<bool> SyncDataAsync(bool shouldCheckServerReachability)
        {
            return Task.FromResult(true);
        }

        // = CHILD CLASSES = //
        protected class SyncDataItem : IQueueItem
        {
            private readonly bool _shouldCheckServerReachability;

            public SyncDataItem(bool shouldCheckServerReachability)
            {
                _shouldCheckServerReachability = shouldCheckServerReachability;
            }

            public virtual long Id => 0;

            public UploadItemState State { get; set; }

            public async Task<bool> Execute()
            {
                return await IoC.Container.Resolve<SyncManager>().SyncDataAsync(_shouldCheckServerReachability).ConfigureAwait(false);
            }
        }
    }
}
