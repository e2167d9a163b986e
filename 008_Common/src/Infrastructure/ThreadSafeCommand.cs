/*
 * Wraps a Xamarin.Forms Command so that rapid repeated Execute calls are ignored. The wrapped
 * action runs synchronously on the caller's thread; a background task then waits the delay and
 * clears the flags, so calls made during the action or the delay are dropped. A command created
 * with shouldRunSynchronously also sets a static flag that blocks every ThreadSafeCommand until
 * its own delay ends.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Common.Infrastructure
{
    public class ThreadSafeCommand : ICommand
    {
        private const int DefaultDelay = 300;
        /// <summary>
        /// Shared by all instances; only a command created with shouldRunSynchronously sets it to
        /// true.
        /// </summary>
        private static bool _isSynchronousCommandExecuting;
        private readonly bool _shouldRunSynchronously;
        private readonly ICommand _command;
        private readonly int _delay;
        private bool _isExecuting;
        private object _syncObject = new object();

        public ThreadSafeCommand(Action action, int delay = DefaultDelay, bool shouldRunSynchronously = false)
        {
            _command = new Command(action);
            _delay = delay;
            _shouldRunSynchronously = shouldRunSynchronously;
        }

        public ThreadSafeCommand(Action action, Func<bool> canExecute, int delay = DefaultDelay, bool shouldRunSynchronously = false)
        {
            _command = new Command(action, canExecute);
            _delay = delay;
            _shouldRunSynchronously = shouldRunSynchronously;
        }


        public ThreadSafeCommand(Action<object> action, int delay = DefaultDelay, bool shouldRunSynchronously = false)
        {
            _command = new Command(action);
            _delay = delay;
            _shouldRunSynchronously = shouldRunSynchronously;
        }

        public ThreadSafeCommand(Action<object> action, Func<object, bool> canExecute, int delay = DefaultDelay, bool shouldRunSynchronously = false)
        {
            _command = new Command(action, canExecute);
            _delay = delay;
            _shouldRunSynchronously = shouldRunSynchronously;
        }

        public void Execute(object parameter)
        {
            bool shouldExecute = false;
            lock (_syncObject)
            {
                // With the 300 ms default and a quick action, taps at 0, 100 and 350 ms run the
                // action at 0 and 350 ms, and the tap at 100 ms is ignored.
                shouldExecute = !_isExecuting && !_isSynchronousCommandExecuting;
                if (shouldExecute)
                {
                    _isExecuting = true;
                    _isSynchronousCommandExecuting = _shouldRunSynchronously;
                }
            }

            if (shouldExecute)
            {
                _command.Execute(parameter);
                Task.Run(async () =>
                {
                    await Task.Delay(_delay).ConfigureAwait(false);
                    _isSynchronousCommandExecuting = _isExecuting = false;
                });
            }
        }

        public bool CanExecute(object parameter)
        {
            return _command.CanExecute(parameter);
        }

        /// <summary>
        /// CanExecute and this event forward to the wrapped command and do not reflect the
        /// throttling state.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { _command.CanExecuteChanged += value; }
            remove { _command.CanExecuteChanged -= value; }
        }
    }
}
