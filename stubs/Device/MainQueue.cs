// Stands in for Android's main (UI) thread and its Looper: one dedicated thread that runs the
// work posted to it in order, with a SynchronizationContext so that awaits made on it come back
// to it. Device.BeginInvokeOnMainThread, Device.StartTimer and Xamarin.Forms' animation ticker
// post here. A test waits for the queue to settle with WaitIdle / WaitUntil.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace NordaTia.StandIns
{
	public sealed class MainQueue : SynchronizationContext
	{
		private readonly object _gate = new object();
		private readonly Queue<WorkItem> _queue = new Queue<WorkItem>();
		private readonly HashSet<Timer> _timers = new HashSet<Timer>();
		private readonly List<Exception> _errors = new List<Exception>();
		private readonly Thread _thread;
		private bool _busy;
		private bool _stopped;
		private int _operations;
		private long _worked;

		public MainQueue()
		{
			_thread = new Thread(Loop) { Name = "main", IsBackground = true };
			_thread.Start();
		}

		/// <summary>The main thread.</summary>
		public Thread UiThread => _thread;

		/// <summary>True on the main thread.</summary>
		public bool IsCurrent => Thread.CurrentThread == _thread;

		public bool IsStopped
		{
			get { lock (_gate) return _stopped; }
		}

		/// <summary>Exceptions that escaped work on the main thread (on a phone, the app would crash).</summary>
		public IReadOnlyList<Exception> Errors
		{
			get { lock (_gate) return _errors.ToArray(); }
		}

		public event Action<Exception> UnhandledException;

		public override SynchronizationContext CreateCopy() => this;

		public override void Post(SendOrPostCallback d, object state) => Enqueue(new WorkItem(d, state, true, null));

		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsCurrent)
				d(state);
			else
				Invoke(() => d(state));
		}

		// async void methods started on the main thread count as work in progress until they end.
		public override void OperationStarted() => Interlocked.Increment(ref _operations);

		public override void OperationCompleted()
		{
			Interlocked.Decrement(ref _operations);
			lock (_gate)
				Monitor.PulseAll(_gate);
		}

		public void Post(Action action) => Post(_ => action(), null);

		/// <summary>Runs the action on the main thread and returns when it has run.</summary>
		public Task InvokeAsync(Action action) => InvokeAsync(() => { action(); return true; });

		public Task<T> InvokeAsync<T>(Func<T> func)
		{
			var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Enqueue(new WorkItem(_ =>
			{
				try
				{
					result.SetResult(func());
				}
				catch (Exception e)
				{
					result.SetException(e);
				}
			}, null, true, () => result.TrySetException(new InvalidOperationException("The phone's main thread has stopped."))));
			return result.Task;
		}

		/// <summary>Starts the asynchronous work on the main thread; the task ends when the work ends.</summary>
		public Task InvokeAsync(Func<Task> func) => InvokeAsync<Task>(func).Unwrap();

		public Task<T> InvokeAsync<T>(Func<Task<T>> func) => InvokeAsync<Task<T>>(func).Unwrap();

		/// <summary>Runs the action on the main thread (inline when already on it), rethrowing its exception.</summary>
		public void Invoke(Action action)
		{
			if (IsCurrent)
				action();
			else
				InvokeAsync(action).GetAwaiter().GetResult();
		}

		public T Invoke<T>(Func<T> func) => IsCurrent ? func() : InvokeAsync(func).GetAwaiter().GetResult();

		/// <summary>Runs the callback on the main thread after the interval, again and again while it returns true.</summary>
		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => Post(() =>
			{
				var again = false;
				try
				{
					again = callback();
				}
				finally
				{
					lock (_gate)
					{
						if (again && !_stopped)
							timer.Change(interval, Timeout.InfiniteTimeSpan);
						else if (_timers.Remove(timer))
							timer.Dispose();
					}
				}
			}));
			lock (_gate)
			{
				if (_stopped)
					return;
				_timers.Add(timer);
				timer.Change(interval, Timeout.InfiniteTimeSpan);
			}
		}

		/// <summary>
		/// Waits until the main thread has nothing queued, runs nothing, has no async void work in
		/// progress, and stays so for <paramref name="quiet"/> (default 100 ms). Animation frames do
		/// not count as work. False when the timeout passes first.
		/// </summary>
		public bool WaitIdle(TimeSpan? timeout = null, TimeSpan? quiet = null)
		{
			if (IsCurrent)
				throw new InvalidOperationException("WaitIdle would wait for itself on the main thread.");
			var quietTime = quiet ?? TimeSpan.FromMilliseconds(100);
			var limit = timeout ?? TimeSpan.FromSeconds(30);
			var clock = Stopwatch.StartNew();
			TimeSpan? idleSince = null;
			long worked = 0;
			lock (_gate)
			{
				while (true)
				{
					if (_stopped)
						return true;
					var now = clock.Elapsed;
					if (IsIdle())
					{
						if (idleSince == null || worked != _worked)
						{
							idleSince = now;
							worked = _worked;
						}
						if (now - idleSince.Value >= quietTime)
							return true;
					}
					else
						idleSince = null;
					if (now >= limit)
						return false;
					var wait = idleSince == null ? TimeSpan.FromMilliseconds(50) : quietTime - (now - idleSince.Value);
					if (wait > limit - now)
						wait = limit - now;
					Monitor.Wait(_gate, wait);
				}
			}
		}

		/// <summary>
		/// Waits until the condition, read on the main thread, holds; false when the timeout passes
		/// first (default 30 s).
		/// </summary>
		public bool WaitUntil(Func<bool> condition, TimeSpan? timeout = null)
		{
			var clock = Stopwatch.StartNew();
			var limit = timeout ?? TimeSpan.FromSeconds(30);
			while (true)
			{
				if (IsStopped)
					return false;
				if (Invoke(condition))
					return true;
				if (clock.Elapsed >= limit)
					return false;
				Thread.Sleep(20);
			}
		}

		/// <summary>Stops the main thread: queued work is dropped (an Invoke waiting on it fails), timers end.</summary>
		public void Stop()
		{
			lock (_gate)
			{
				_stopped = true;
				foreach (var item in _queue)
					item.Dropped?.Invoke();
				_queue.Clear();
				foreach (var timer in _timers)
					timer.Dispose();
				_timers.Clear();
				Monitor.PulseAll(_gate);
			}
		}

		/// <summary>Blocks until Stop is called (the host's "run until stopped").</summary>
		public void WaitForStop()
		{
			if (!IsCurrent)
				_thread.Join();
		}

		internal void PostFrame(Action action) => Enqueue(new WorkItem(_ => action(), null, false, null));

		private void Enqueue(WorkItem item)
		{
			lock (_gate)
			{
				if (_stopped)
				{
					item.Dropped?.Invoke();
					return;
				}
				_queue.Enqueue(item);
				Monitor.PulseAll(_gate);
			}
		}

		private bool IsIdle() => _queue.Count == 0 && !_busy && Volatile.Read(ref _operations) == 0;

		private void Loop()
		{
			SetSynchronizationContext(this);
			while (true)
			{
				WorkItem item;
				lock (_gate)
				{
					_busy = false;
					Monitor.PulseAll(_gate);
					while (_queue.Count == 0 && !_stopped)
						Monitor.Wait(_gate);
					if (_stopped)
						return;
					item = _queue.Dequeue();
					_busy = true;
					if (item.Counts)
						_worked++;
				}
				try
				{
					item.Callback(item.State);
				}
				catch (Exception e)
				{
					Report(e);
				}
				if (Current != this)
					SetSynchronizationContext(this);
			}
		}

		private void Report(Exception e)
		{
			lock (_gate)
				_errors.Add(e);
			Console.Error.WriteLine("[phone] unhandled exception on the main thread: " + e);
			UnhandledException?.Invoke(e);
		}

		private readonly struct WorkItem
		{
			public WorkItem(SendOrPostCallback callback, object state, bool counts, Action dropped)
			{
				Callback = callback;
				State = state;
				Counts = counts;
				Dropped = dropped;
			}

			public SendOrPostCallback Callback { get; }

			public object State { get; }

			// Animation frames don't count as work for WaitIdle's quiet period.
			public bool Counts { get; }

			public Action Dropped { get; }
		}
	}
}
