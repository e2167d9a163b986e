/*
 * Row model for a time-off request. Setting Model rebuilds the swipe actions and copies the
 * all-day flag and times into the base fields; the dates and status are read straight from the
 * model. CancelCommand must be assigned before Model, because the cancel action captures the
 * command's value at that moment.
 */
using Common.ViewModels;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using NordaTia.ViewModels.Shared;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace NordaTia.ViewModels.MyTime
{
    public class TimeOffItemViewModel : BaseMyTimeItemViewModel
    {
        private TimeOffModel _model;

        public DateTime StartDate => Model.StartDate;
        public DateTime EndDate => Model.EndDate;
        public RequestStatus RequestStatus => Model.RequestStatus;
        public bool NotOneDay => StartDate != EndDate;
        public TimeOffModel Model
        {
            get => _model;
            set
            {
                _model = value;

                UpdateAvailableActions();
                IsAllDay = Model.IsAllDay;
                StartTime = Model.StartTime;
                EndTime = Model.EndTime;
                // Enabled only for requests not in the past whose status is Approved or Pending;
                // any other status leaves the row disabled.
                IsEnabled = !Model.IsRequestInThePast && (RequestStatus == RequestStatus.Approved || RequestStatus == RequestStatus.Pending);
            }
        }

        public ICommand CancelCommand { get; set; }

        protected override void UpdateAvailableActions()
        {
            // When cancelling isn't possible, RightActions is left as it was, not cleared.
            if (Model.IsCancelPossible)
            {
                RightActions = new List<ContextActionViewModel>
                {
                    new ContextActionViewModel
                    {
                        Text = Common.Resources.Multilingual.CommonLabels.Cancel,
                        Color = NordaTia.Resources.AppResources.Colors.AppColors.MainOrange,
                        Command = CancelCommand,
                        CommandParameter = Model,
                    }
                };
            }
        }
    }
}
