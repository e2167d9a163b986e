/*
 * Holds the start and end times and the all-day, enabled and first-row flags that My Time rows
 * share on a swipe cell.
 */
using NordaTia.ViewModels.Shared;
using System;

namespace NordaTia.ViewModels.MyTime
{
    public abstract class BaseMyTimeItemViewModel : SwipeCellViewModel
    {
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public bool IsAllDay { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsFirst { get; set; }
    }
}
