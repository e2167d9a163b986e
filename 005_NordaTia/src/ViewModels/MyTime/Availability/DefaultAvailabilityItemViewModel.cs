/*
 * List item for one default-availability entry. Assigning Model copies its times, all-day flag,
 * type and day into the item and enables it, but only when the reference changes; the available
 * actions are rebuilt on every assignment.
 */
using System;
using System.Windows.Input;
using Common.Infrastructure;
using Core.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime.Availability
{
    public class DefaultAvailabilityItemViewModel : BaseMyTimeItemViewModel
    {
        /// <summary>
        /// Fixed at construction; when true, no delete action is offered.
        /// </summary>
        private readonly bool _isViewOnly;

        private DefaultAvailabilityModel _model;
        public ICommand DeleteCommand { get; set; }

        public AvailabilityType AvailabilityType { get; set; }
        public DayOfWeek DayOfWeek { get; set; }

        public DefaultAvailabilityModel Model
        {
            get => _model;
            set
            {
                // SetProperty returns false for the same reference, so reassigning the current
                // model skips the copy.
                if (SetProperty(ref _model, value))
                {
                    StartTime = Model.StartTime;
                    EndTime = Model.EndTime;
                    IsAllDay = Model.IsAllDay;
                    AvailabilityType = Model.AvailabilityType;
                    DayOfWeek = Model.DayOfWeek;
                    IsEnabled = true;
                }
                UpdateAvailableActions();
            }
        }

        public DefaultAvailabilityItemViewModel(bool isViewOnly)
        {
            _isViewOnly = isViewOnly;
        }

        /// <summary>
        /// A delete action is added only for editable items whose type is neither Available nor
        /// AvailablePending. Running it passes this item to DeleteCommand, and nothing happens if
        /// DeleteCommand is null.
        /// </summary>
        protected override void UpdateAvailableActions()
        {
            base.UpdateAvailableActions();

            if (!_isViewOnly && AvailabilityType != AvailabilityType.Available && AvailabilityType != AvailabilityType.AvailablePending)
            {
                RightActions.Add(new ContextActionViewModel
                {
                    Text = Labels.Delete,
                    Color = Colors.AppColors.Red,
                    Command = new ThreadSafeCommand(() =>
                    {
                        DeleteCommand?.Execute(this);
                    }, 300)
                });
            }
        }
    }
}
