/*
 * Wraps a time-off balance model for display: the description passes straight through, and the
 * amount, read as hours, is formatted as a time string. Instances are made only through the static
 * factory, since the constructor is private.
 */
using Common.ViewModels;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.MyTime;
using System;

namespace NordaTia.ViewModels.MyTime
{
    public class TimeOffBalanceItemViewModel : BaseViewModel
    {
        private TimeOffBalanceItemViewModel(TimeOffBalanceModel model)
        {
            Model = model;
        }

        public string Description
            => Model.Description;

        public string Time
            => TimeSpan.FromHours(Model.Amount).ToHoursString();

        public TimeOffBalanceModel Model { get; }

        public static TimeOffBalanceItemViewModel FromModel(TimeOffBalanceModel model)
           => new TimeOffBalanceItemViewModel(model);

    }
}
