using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Helpers
{
    public static class TaskHelper
    {
        /// <summary>
        /// Creates a task that waits for result with a timeout
        /// </summary>
        /// <param name="taskToWait">Task to wait</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="stopTaskHandler">Task to run after a timeout</param>
        /// <returns>Task result</returns>
        public static async Task<TResult> WaitForTaskResult<TResult>(
            this Task<TResult> taskToWait, int timeout = 0, Action stopTaskHandler = null)
        {
            // A zero or negative timeout waits with no limit and never calls the handler.
            if (timeout <= 0) return await taskToWait.ConfigureAwait(false);

            // Cancelling this token is what keeps the handler from running once the task finishes
            // in time.
            var cts = new CancellationTokenSource();

            try
            {
                // Run a timeout task
                Task.Run(async () =>
                {
                    try
                    {
                        // The handler runs only after the delay; it does not cancel or stop the
                        // awaited task, which keeps being awaited.
                        await Task.Delay(timeout, cts.Token).ConfigureAwait(false);
                        stopTaskHandler?.Invoke();
                    }
                    catch
                    {
                        // Task was canceled, ignoring exception
                    }
                });

                // Whether this await returns or throws, the finally block cancels the pending delay
                // before disposal.
                return await taskToWait.ConfigureAwait(false);
            }
            finally
            {
                cts?.Cancel();
                cts?.Dispose();
            }
        }
    }
}
