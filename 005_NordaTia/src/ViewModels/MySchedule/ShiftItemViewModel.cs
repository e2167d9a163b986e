/*
 * A schedule row for one of the user's own shifts, adding offer, swap and take-back to the base
 * shift row. UpdateAvailableActions turns the model's Display flags into swipe actions, with
 * coworkers on the left and the rest on the right. Offer and swap open their pages from here,
 * while take-back runs the command that the owning list hands in.
 */
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Models.Shift;
using NordaTia.Pages.Offer;
using NordaTia.Pages.Swap;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;
using NordaTia.ViewModels.Shared.Shifts;
using System.Collections.Generic;
using System.Windows.Input;
using Common.Infrastructure;
using Common.UI.CustomControls;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MySchedule
{
    public class ShiftItemViewModel : BaseShiftItemViewModel
    {
        private ICommand _offerCommand;
        private ICommand _swapCommand;

        /// <summary>
        /// Both this command and SwapCommand close the open swipe menu and track the action with
        /// the shift id before pushing their page, tagged as coming from My Schedule.
        /// </summary>
        public ICommand OfferCommand => _offerCommand ?? (_offerCommand = new ThreadSafeCommand(async () =>
        {
            SwipeableCell.HideOpenedSlideMenu();
            AnalyticsService.Instance.TrackEvent(new ShiftEvent(ActionObject.Offer, Model.Id));
            await Nav.Instance.Push(() => new OfferPage(Model.Id, MenuActionSource.MySchedule)).ConfigureAwait(false);
        }, 300));

        public ICommand SwapCommand => _swapCommand ?? (_swapCommand = new ThreadSafeCommand(async () =>
        {
            SwipeableCell.HideOpenedSlideMenu();
            AnalyticsService.Instance.TrackEvent(new ShiftEvent(ActionObject.Swap, Model.Id));
            await Nav.Instance.Push(() => new SwapWithPage(new SwapWithPage.PageState
            {
                MyShift = Model,
                ActionSource = MenuActionSource.MySchedule
            })).ConfigureAwait(false);
        }, 300));

        /// <summary>
        /// Supplied by the owning list, not created here; it must be assigned before Model, or the
        /// take-back action would carry a null command.
        /// </summary>
        public ICommand TakeBackCommand { get; set; }

        /// <summary>
        /// Hides the base Model with the schedule shift type; the getter gives null when the base
        /// holds another shift type.
        /// </summary>
        public new ScheduleShiftModel Model
        {
            get => base.Model as ScheduleShiftModel;

            set => base.Model = value;
        }

        public override ImageSource ShiftImageSource
        {
            // Shows the take-back icon only on shifts that can be taken back.
            get => Model.DisplayTakeBackButton ? ImageSource.FromFile("take_back") : null;
        }

        protected override void UpdateAvailableActions()
        {
            // LeftAction is assigned only when coworkers are visible; otherwise it keeps whatever
            // value it had.
            if (IsCoworkersVisible)
            {
                LeftAction = new ContextActionViewModel
                {
                    Text = Labels.CoworkersMenuItem,
                    Color = AppColors.MainOrange,
                    Command = CoworkersCommand,
                };
            }

            // Right actions are ordered swap, offer, take back; a shift allowing only offer and
            // take back gets two actions, offer then take back.
            var rightActions = new List<ContextActionViewModel>();
            if (Model.DisplaySwapButton)
            {
                rightActions.Add(new ContextActionViewModel
                {
                    Text = Labels.Swap,
                    Color = AppColors.Blue,
                    Command = SwapCommand
                });
            }

            if (Model.DisplayOfferButton)
            {
                rightActions.Add(new ContextActionViewModel
                {
                    Text = Labels.Offer,
                    Color = AppColors.Green,
                    Command = OfferCommand
                });
            }

            if (Model.DisplayTakeBackButton) {
                // The model is passed as the parameter, because one TakeBackCommand serves every
                // row and must know which shift to take back.
                rightActions.Add(new ContextActionViewModel {
                    Text = Labels.TakeBack,
                    Color = AppColors.MainOrange,
                    Command = TakeBackCommand,
                    CommandParameter = Model
                });
            }
            
            RightActions = rightActions;
        }
    }
}
