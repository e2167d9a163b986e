/*
 * Row model for a scheduled shift. Setting Model copies its times, position, station, hours and
 * take-back flag into display fields. It then rebuilds the swipe actions and enables the row only
 * when at least one action exists. The Swap and Offer actions record an analytics event and push
 * the matching page; Take Back runs TakeBackCommand with the shift model as its parameter.
 */
using Autofac;
using Common.Analytics;
using Common.Extensions;
using Common.Infrastructure;
using Common.Models;
using Common.Services;
using Common.UI.CustomControls;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Shift;
using NordaTia.Pages.Offer;
using NordaTia.Pages.Swap;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.ViewModels.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime
{
    public class ShiftItemViewModel : BaseMyTimeItemViewModel
    {
        private ScheduleShiftModel _model;
        public ScheduleShiftModel Model
        {
            get => _model;
            set
            {
                if (SetProperty(ref _model, value))
                {
                    StartTime = Model.InTime.TimeOfDay;
                    // InTime is read directly but OutTime may be null, in which case EndTime
                    // becomes null.
                    EndTime = Model.OutTime?.TimeOfDay;
                    Position = Model.PositionName;
                    Station = Model.StationName;
                    Hours = Model.Hours;
                    IsTakeBackPossible = Model.DisplayTakeBackButton;

                    // Actions must be built before IsEnabled is computed from them, e.g. a shift
                    // with no swap, offer or take-back flag yields an empty list and a disabled
                    // row.
                    UpdateAvailableActions();
                    IsEnabled = RightActions?.Any() ?? false;
                }
            }
        }

        public string Position { get; set; }
        public string Station { get; set; }
        public double? Hours { get; set; }
        public bool IsTakeBackPossible { get; set; }
        public MenuActionSource ActionSource { get; set; }

        public ICommand TakeBackCommand { get; set; }

        protected override void UpdateAvailableActions()
        {
            List<ContextActionViewModel> actions = new List<ContextActionViewModel>();

            if (Model.DisplaySwapButton)
            {
                actions.Add(new ContextActionViewModel
                {
                    Text = NordaTia.Resources.Multilingual.Labels.Swap,
                    Color = AppColors.Blue,
                    Command = new ThreadSafeCommand(async () =>
                    {
                        await SwapHandler().ConfigureAwait(false);
                    }),
                });
            }

            if (Model.DisplayOfferButton)
            {
                actions.Add(new ContextActionViewModel
                {
                    Text = NordaTia.Resources.Multilingual.Labels.Offer,
                    Color = AppColors.Green,
                    Command = new ThreadSafeCommand(async () =>
                    {
                        await OfferHandler().ConfigureAwait(false);
                    }),
                });
            }

            if (Model.DisplayTakeBackButton)
            {
                // TakeBackCommand is captured as it is at this moment, so it must be assigned
                // before Model; a later assignment isn't seen by this action.
                actions.Add(
                    new ContextActionViewModel
                    {
                        Text = NordaTia.Resources.Multilingual.Labels.TakeBack,
                        Color = AppColors.MainOrange,
                        Command = TakeBackCommand,
                        CommandParameter = Model,
                    }
               );
            }

            // The new list replaces any earlier actions, in the order Swap, Offer, Take Back.
            RightActions = actions;
        }

        private async Task OfferHandler()
        {
            // The event is tracked before the page is pushed, so it is recorded whether or not
            // navigation completes.
            AnalyticsService.Instance.TrackEvent(new ShiftEvent(ActionObject.Offer, Model.Id, false));
            await Nav.Instance.Push(() => new OfferPage(Model.Id, ActionSource), null, true).ConfigureAwait(false);
        }

        private async Task SwapHandler()
        {
            AnalyticsService.Instance.TrackEvent(new ShiftEvent(ActionObject.Swap, Model.Id, false));
            // The swap page gets the whole shift model and the action source in its state object,
            // while the offer page gets only the shift id.
            await Nav.Instance.Push(() => new SwapWithPage(new SwapWithPage.PageState
            {
                MyShift = Model,
                ActionSource = ActionSource
            }), null, true).ConfigureAwait(false);
        }
    }
}
