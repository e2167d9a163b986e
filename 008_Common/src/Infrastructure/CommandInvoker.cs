/*
 * Collapses bursts of InvokeAsync calls into delayed runs of one command on a background task.
 * InvokeAsync raises a pending flag and starts a loop only when none is active. Each pass of the
 * loop clears the flag, waits the delay, executes the command, and repeats only if another call
 * arrived in the meantime. The optional start and completion callbacks bracket each loop, and
 * Terminate blocks on an event that the loop resets when it begins and sets when it ends or the
 * command throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Common.Infrastructure
{
    public class CommandInvoker
    {
        private readonly object _syncObject;
        private readonly ManualResetEvent _executionCompleted;
        private readonly ICommand _syncCommand;
        private readonly int _delay;

        private readonly Action _notifySearchStart;
        private readonly Action _notifySearchCompleted;

        /// <summary>
        /// Set by each InvokeAsync and cleared at the top of every pass; if it is still false after
        /// the command runs, no call arrived during that pass and the loop ends.
        /// </summary>
        private bool _isRunning;
        private bool _runsInBackground;

        public CommandInvoker(ICommand syncCommand, int delay, Action notifyCommandStart = null, Action notifyCommandCompleted = null)
        {
            _syncObject = new object();
            _executionCompleted = new ManualResetEvent(true);
            _syncCommand = syncCommand;
            _delay = delay;
            _notifySearchStart = notifyCommandStart;
            _notifySearchCompleted = notifyCommandCompleted;
        }

        public void InvokeAsync()
        {
            bool startLoop;
            lock (_syncObject)
            {
                _isRunning = true;
                startLoop = !_runsInBackground;
                _runsInBackground = true;
            }

            if (startLoop)
            {
                Task.Run(async () =>
                {
                    _notifySearchStart?.Invoke();
                    _executionCompleted.Reset();
                    // With a 500 ms delay and calls at 0 and 200 ms, the command runs at about 500
                    // ms, and the second call keeps the loop alive for another run at about 1000
                    // ms.
                    while (true)
                    {
                        lock (_syncObject)
                        {
                            _isRunning = false;
                        }
                        await Task.Delay(_delay).ConfigureAwait(false);

                        try
                        {
                            _syncCommand.Execute(null);
                        }
                        catch
                        {
                            // The flag is reset here so the next InvokeAsync starts a new loop,
                            // and the rethrow faults the background task.
                            lock (_syncObject)
                            {
                                _runsInBackground = false;
                            }
                            _notifySearchCompleted?.Invoke();
                            _executionCompleted.Set();
                            throw;
                        }

                        lock (_syncObject)
                        {
                            if (!_isRunning)
                            {
                                _runsInBackground = false;
                                _notifySearchCompleted?.Invoke();

                                break;
                            }
                        }
                    }

                    _executionCompleted.Set();
                });
            }
        }

        public void Terminate()
        {
            _executionCompleted.WaitOne();
        }
    }
}
