/*
 * Picks values or actions by device idiom (phone or tablet) and by runtime platform, turns
 * UI-thread work into an awaitable task, and runs a timer whose period shortens in stages. The
 * public StartDynamicTimer builds or takes a list of stages, and the private overload starts one
 * Device.StartTimer per stage, chaining to the next stage until the last one ends or runs forever.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Common.Infrastructure.Extensions
{
    public static class DeviceExtensions
    {
        public static bool IsPhone() => Device.Idiom == TargetIdiom.Phone;

        /// <summary>
        /// Every idiom other than tablet, including unsupported ones, gets the phone value.
        /// </summary>
        public static T OnDevice<T>(T phone, T tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Unsupported:
                    return phone;
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    return phone;
            }
        }

        /// <summary>
        /// Tablets get one and a half times the phone value, so 10 becomes 15.
        /// </summary>
        public static double DeviceValue(double phoneValue)
        {
            return OnDevice(phoneValue, 1.5 * phoneValue);
        }

        public static int DeviceValue(int phoneValue)
        {
            // The scaled value is truncated, so 5 on a tablet gives 7, not 7.5.
            return (int)DeviceValue((double)phoneValue);
        }

        public static T OnDevice<T>(T value)
        {
            return OnDevice<T>(value, value);
        }

        /// <summary>
        /// Idioms other than phone and tablet also run the phone action; a null action is skipped.
        /// </summary>
        public static void OnDevice(Action phone = null, Action tablet = null)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    phone?.Invoke();
                    break;
                case TargetIdiom.Tablet:
                    tablet?.Invoke();
                    break;
                default:
                    phone?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// An unknown platform falls back to the iOS value; an omitted Android or WinPhone argument
        /// yields default(T) on that platform.
        /// </summary>
        public static T OnPlatform<T>(T iOS, T Android = default(T), T WinPhone = default(T))
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return Android;
                case Device.UWP:
                    return WinPhone;
            }
            return iOS;
        }

        /// <summary>
        /// Unlike the value overload, an unmatched platform runs Default rather than the iOS
        /// action.
        /// </summary>
        public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    iOS?.Invoke();
                    break;
                case Device.Android:
                    Android?.Invoke();
                    break;
                case Device.UWP:
                    WinPhone?.Invoke();
                    break;
                default:
                    Default?.Invoke();
                    break;
            }
        }

        public static async Task BeginInvokeOnMainThreadAsync(Action action)
        {
            // The synchronous action is wrapped in an async lambda so both overloads share one
            // completion path, and its exceptions reach the returned task.
            await BeginInvokeOnMainThreadAsync(async () => action?.Invoke()).ConfigureAwait(false);
        }

        public static async Task BeginInvokeOnMainThreadAsync(Func<Task> action)
        {
            // The completion source turns the fire-and-forget BeginInvokeOnMainThread callback
            // into a task the caller can await.
            var tcs = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (action != null)
                        await action().ConfigureAwait(false);
                    tcs.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    // Without this catch, a failure inside the callback would leave tcs unset and
                    // the awaiting caller would never resume.
                    tcs.TrySetException(ex);
                }
            });

            await tcs.Task.ConfigureAwait(false);
        }
        
        /// <summary>
        /// When timerFunc returns false, the current stage stops and no later stage is started, so
        /// the whole sequence ends.
        /// </summary>
        public static void StartDynamicTimer(
            Func<bool> timerFunc,
            List<DynamicTimerInterval> intervals = null,
            bool useLastIntervalForever = false)
        {
            if (timerFunc == null)
                throw new ArgumentNullException(nameof(timerFunc));

            // Default stages are 1000 ms for 2 ticks, 500 for 4, 250 for 8, 125 for 16 and 62 for
            // 32; halving 62 gives 31, which ends the loop.
            if (intervals == null)
            {
                intervals = new List<DynamicTimerInterval>();
                var interval = 1000;
                var range = 2;
                while (interval > 50)
                {
                    intervals.Add(new DynamicTimerInterval(interval, range));
                    interval = interval / 2;
                    range = range * 2;
                }
            }

            StartDynamicTimer(intervals, 0, timerFunc, useLastIntervalForever);
        }

        /// <summary>
        /// Starts the timer for stage currentInterval; once its tick count is reached, the next
        /// stage is started on a thread-pool task and this timer returns false to stop.
        /// </summary>
        static void StartDynamicTimer(List<DynamicTimerInterval> intervals, int currentInterval, Func<bool> timerFunc, bool useLastIntervalForever)
        {
            var tickCount = 0;
            // The list must not be empty, or this index throws.
            var maxTickCount = intervals[currentInterval].TickCount;
            var isLastTimer = currentInterval == intervals.Count - 1;
            var isLastForeverTimer = isLastTimer && useLastIntervalForever;
            Device.StartTimer(TimeSpan.FromMilliseconds(intervals[currentInterval].Interval), () =>
            {
                // A last stage with useLastIntervalForever never counts ticks and runs until
                // timerFunc returns false. The tick that reaches the count does not call
                // timerFunc, so with TickCount 2 only the first tick runs it.
                if (!isLastForeverTimer && ++tickCount >= maxTickCount)
                {
                    if (!isLastTimer)
                    {
                        Task.Run(() =>
                        {
                            StartDynamicTimer(intervals, ++currentInterval, timerFunc, useLastIntervalForever);
                        });
                    }

                    return false;
                }
                return timerFunc();
            });
        }
    }

    /// <summary>
    /// One timer stage: Interval is the period in milliseconds, and TickCount, taken from the range
    /// argument, is how many ticks the stage lasts.
    /// </summary>
    public struct DynamicTimerInterval
    {
        public readonly int Interval;
        public readonly int TickCount;

        public DynamicTimerInterval(int interval, int range)
        {
            Interval = interval;
            TickCount = range;
        }
    }
}
