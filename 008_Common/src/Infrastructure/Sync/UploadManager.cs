/*
 * Runs queued upload items one at a time on a single background worker task. UploadAsync adds an
 * item and starts the worker only if none is running, and it hands every caller the same worker
 * task. That task's result reflects the whole run, not just the caller's item. The worker executes
 * items in order until one returns false, the queue empties, or TerminateUploads clears the
 * running flag, and it signals _stoppingUploadEvent when it exits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;

namespace Common.Infrastructure.Sync
{
    public static class UploadManager
    {
        private static readonly object _isUploadingSyncObject;
        private static readonly ThreadSafeQueue _threadSafeQueue;
        private static bool _isUploading;
        private static Task<bool> _uploadTask;
        private static AutoResetEvent _stoppingUploadEvent;

        static UploadManager()
        { 
            _isUploadingSyncObject = new object();
            _threadSafeQueue = new ThreadSafeQueue();
            _stoppingUploadEvent = new AutoResetEvent(true);
        }

        public static bool IsUploading => _isUploading;

        public static int ItemsInQueue => _threadSafeQueue.Count;

        public static Task<bool> UploadAsync(IQueueItem item)
        {
            var isTaskProcessing = false;
            Task<bool> uploadTask;

            lock (_isUploadingSyncObject)
            {
                isTaskProcessing = !_isUploading;
                _isUploading = true;

                // An item whose Id is already queued is dropped. This includes an item matching
                // the one now executing, because an item is dequeued only after it finishes.
                _threadSafeQueue.Enqueue(item);

                if (isTaskProcessing)
                {
                    _uploadTask = Task.Run(StartUploadingAsync);
                }

                // Read under the lock so the caller gets the task that will process its item.
                uploadTask = _uploadTask;
            }

            return uploadTask;
        }

        public static void TerminateUploads()
        {
            SetIsUploading(false);
            _threadSafeQueue.Clear();
            // Waits for a running worker to exit. The event starts signaled, so with no worker
            // this returns at once, and Set restores the signal for the next call.
            _stoppingUploadEvent.WaitOne();
            _stoppingUploadEvent.Set();
        }

        private static async Task<bool> StartUploadingAsync()
        {
            _stoppingUploadEvent.Reset();
            IQueueItem item = null;
            var isTaskProcessing = true;
            var isReleased = false;

            try
            {
                while (isTaskProcessing && _isUploading)
                {
                    item = _threadSafeQueue.Peek();
                    if (item != null)
                    {
                        isTaskProcessing = await item.Execute().ConfigureAwait(false);
                        _threadSafeQueue.Dequeue();
                    }
                    else
                    {
                        lock (_isUploadingSyncObject)
                        {
                            // The count is re-checked under the same lock that UploadAsync
                            // enqueues under. An item added after Peek saw an empty queue found
                            // _isUploading true and started no worker, so this worker must pick it
                            // up.
                            if (_threadSafeQueue.Count > 0)
                            {
                                continue;
                            }
                            _uploadTask = null;
                            _isUploading = false;
                            isReleased = true;
                        }
                        isTaskProcessing = true;
                        break;
                    }
                }
            }
            finally
            {
                // Reached after an item returns false, an item throws, or the run is terminated.
                // The remaining items are discarded, and the next UploadAsync starts a fresh
                // worker.
                if (!isReleased)
                {
                    lock (_isUploadingSyncObject)
                    {
                        _uploadTask = null;
                        _threadSafeQueue.Clear();
                        _isUploading = false;
                    }
                }
                _stoppingUploadEvent.Set();
            }
                        
            return isTaskProcessing;
        }

        private static void SetIsUploading(bool value)
        {
            lock (_isUploadingSyncObject)
            {
                _isUploading = value;
            }
        }
    }
}
