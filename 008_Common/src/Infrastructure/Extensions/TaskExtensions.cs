/*
 * Waits, on a thread-pool task, up to duration milliseconds for a given task and yields its
 * result, or default(T) if the wait times out.
 */
using System;
using System.Threading.Tasks;

namespace Common.Infrastructure.Extensions
{
    public static class TaskExtensions
    {
        public static Task<T> StartNewWithTimeout<T>(this Task<T> task, int duration)
        {
            return Task.Factory.StartNew(() =>
                                         {
                                             // The continuation reads Exception so that a fault is
                                             // observed; if the task faulted within the wait,
                                             // task.Result still rethrows that fault wrapped in an
                                             // AggregateException.
                                             var completed = task.ContinueWith(t =>
                                                                               {
                                                                                   var e = t.Exception;
                                                                               })
                                                                 .Wait(duration);
                                             return completed ? task.Result : default(T);
                                         });
        }
    }
}
