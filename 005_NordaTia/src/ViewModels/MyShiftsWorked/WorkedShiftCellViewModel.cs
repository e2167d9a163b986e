/*
 * Shows one worked shift as a swipeable list cell, preferring adjusted times and position over the
 * originals. FromModel stores the tap and feedback callbacks first, then sets the model, whose
 * setter builds the swipe actions, so the feedback action already has its callback.
 */
using System;
using System.Collections.Generic;
using NordaTia.Resources.Multilingual;
using Common.Infrastructure;
using NordaTia.Models.MyShiftsWorked;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class WorkedShiftCellViewModel : SwipeCellViewModel
    {
        readonly Action<WorkedShiftModel> _onTapAction;
        readonly Action<WorkedShiftModel> _onRightAction;

        WorkedShiftModel _model;

        WorkedShiftCellViewModel(Action<WorkedShiftModel> onTapAction, Action<WorkedShiftModel> onRightAction)
        {
            _onTapAction = onTapAction;
            _onRightAction = onRightAction;
        }

        /// <summary>
        /// Uses the adjusted in time if present, otherwise the original; null if both are missing.
        /// </summary>
        public string InTimeString => (Model.AdjustedInTime ?? Model.OriginalInTime)?.ToShortTimeString();
        public string OutTimeString => (Model.AdjustedOutTime ?? Model.OriginalOutTime)?.ToShortTimeString();
        /// <summary>
        /// Set by DayCellViewModel on the first shift of each location.
        /// </summary>
        public bool IsFirst { get; set; }

        public string Position => Model.AdjustedPosition ?? Model.OriginalPosition;

        public bool IsAdjusted => Model.IsAdjusted;

        private WorkedShiftModel Model
        {
            get => _model;
            set
            {
                _model = value;
                // Each assignment rebuilds the available actions from the new model.
                UpdateAvailableActions();
            }
        }

        public static WorkedShiftCellViewModel FromModel(WorkedShiftModel shiftModel, Action<WorkedShiftModel> onTapAction,
            Action<WorkedShiftModel> onRightAction)
        {
            return new WorkedShiftCellViewModel(onTapAction, onRightAction)
            {
                Model = shiftModel
            };
        }

        protected override void UpdateAvailableActions()
        {
            // A feedback swipe action is added only when feedback is enabled app-wide and for this
            // shift; otherwise RightActions is left as it was.
            if (AppSettings.Instance.UserControls.FeedbackEnabled && Model.IsFeedBackButtonVisible)
            {
                RightActions = new List<ContextActionViewModel>
                {
                    new ContextActionViewModel
                    {
                        Text = Labels.Feedback,
                        Color = Colors.AppColors.MainOrange,
                        Command = new ThreadSafeCommand(() =>
                        {
                            // Passes the current model, so the handler sees whatever model the
                            // cell holds when it is tapped.
                            _onRightAction?.Invoke(Model);
                        }, 300, false)
                    }
                };
            }
        }

        protected override void TapCommandHandler()
        {
            _onTapAction.Invoke(Model);
        }
    }
}
