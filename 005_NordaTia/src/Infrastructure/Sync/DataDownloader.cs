using System;
using System.Threading;
using System.Threading.Tasks;

namespace NordaTia.Infrastructure.Sync
{
    public abstract class DataDownloader
    {
        public delegate Task DataDownloadEventAsyncHandler(object sender, DataDownloadEventArgs args);

        private readonly int _interval;
        private readonly object _downloadLockObject = new object();
        private readonly object _runLockObject = new object();
        private Task _currentDownloadTask;
        private Task _currentRunTask;
        /// <summary>
        /// Set when a download's handlers are reached, and when the loop's download fails, so the
        /// loop waits the whole interval after either.
        /// </summary>
        private DateTime _lastDownloadTime;
        private bool _isRunning;
        private CancellationTokenSource _cts = new CancellationTokenSource();

        protected DataDownloader(int interval)
        {
            this._interval = interval;
        }

        /// <summary>
        /// Starts the periodic loop. A second call while running does nothing, because _isRunning
        /// is checked under _runLockObject.
        /// </summary>
        public void Start()
        {
            lock (this._runLockObject)
            {
                if (!this._isRunning)
                {
                    this._isRunning = true;

                    // A fresh source per start, because a source cancelled by Stop cannot be
                    // reset; reusing it would end the new loop at once.
                    _cts = new CancellationTokenSource();
                    var token = _cts.Token;

                    this._currentRunTask = Task.Run(
                        async () =>
                        {
                            while (!token.IsCancellationRequested)
                            {
                                try
                                {
                                    await this.RunDataDownload().ConfigureAwait(false);
                                }
                                catch (Exception) when (!token.IsCancellationRequested)
                                {
                                    // A failed download does not end the loop; the next one waits
                                    // the whole interval.
                                    this._lastDownloadTime = DateTime.Now;
                                }

                                // Polls once a second instead of one long delay, so Stop is
                                // noticed within about a second and a download forced through
                                // RunDataDownload pushes the next one back. With _interval 60 and
                                // a download finishing at 10:00:00, the next one starts near
                                // 10:01:00.
                                while (!token.IsCancellationRequested && (DateTime.Now - this._lastDownloadTime).TotalSeconds < this._interval)
                                {
                                    // Cancellation makes this Delay throw, which ends the run task
                                    // as cancelled rather than returning normally.
                                    await Task.Delay(1000, token).ConfigureAwait(false);
                                }
                            }
                        }, token);
                }
            }
        }

        /// <summary>
        /// Cancels the current loop and any pending delay. A download already in flight is not
        /// awaited and its handlers can still fire after Stop returns.
        /// </summary>
        public void Stop()
        {
            lock (this._runLockObject)
            {
                _cts.Cancel();
                this._currentRunTask = null;
                this._isRunning = false;
            }
        }

        /// <summary>
        /// Starts a download unless one is in flight, in which case callers share the same task.
        /// The timer loop and outside callers can both call this without running two downloads at
        /// once. A download that failed or was cancelled is not in flight: the next call starts a
        /// new one.
        /// </summary>
        public Task RunDataDownload()
        {
            lock (this._downloadLockObject)
            {
                if (this._currentDownloadTask == null || this._currentDownloadTask.IsCompleted)
                {
                    this._currentDownloadTask = Task.Run(
                        async () =>
                        {
                            var data = await this.DataDownload().ConfigureAwait(false);

                            // Stamped before the handlers run, so the wait before the next
                            // download counts from the end of the fetch, not from the end of the
                            // handlers.
                            this._lastDownloadTime = DateTime.Now;

                            // Only the first handler's task is awaited when several are attached,
                            // since invoking a multicast delegate returns the last handler's
                            // result.
                            if (this.OnDataDownloaded != null)
                            {
                                await this.OnDataDownloaded(this, new DataDownloadEventArgs { Data = data }).ConfigureAwait(false);
                            }

                            // Cleared only on success. If DataDownload or a handler throws, or
                            // the task was started with a token Stop had cancelled, the completed
                            // task stays until the next call replaces it.
                            lock (this._downloadLockObject)
                            {
                                this._currentDownloadTask = null;
                            }
                        }, this._cts.Token);
                }

                return this._currentDownloadTask;
            }
        }

        protected abstract Task<object> DataDownload();

        public event DataDownloadEventAsyncHandler OnDataDownloaded;
    }
}
