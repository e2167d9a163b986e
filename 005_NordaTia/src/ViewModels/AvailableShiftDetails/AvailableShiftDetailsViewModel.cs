/*
 * Shows one available shift request and lets the user cancel, deny or pick it up.
 * PopulateDataAsync loads the details by ShiftId and fills either the plain ShiftInfo or the
 * swap-aware ShiftInfoWithSwap, clearing the other. It then copies the creator names and button
 * visibility and raises change notifications for the properties computed from the loaded model.
 * The three action commands share RunShiftAction, whose service call returns two flags: whether to
 * record analytics and set a toast for the shifts list, and whether to leave the page. ShiftId,
 * ShiftInfo and ShiftInfoWithSwap must be set before loading.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Enums;
using NordaTia.Models.Shift;
using NordaTia.Pages.CoWorkers;
using NordaTia.Pages.ShiftNotes;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.AvailableShifts;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.ViewModels.AvailableShiftDetails
{
    [AnalyticsPage("AvailableShiftDetails")]
    public class AvailableShiftDetailsViewModel : BaseNavigationPageViewModel
    {
        #region Fields

        /// <summary>
        /// Null until a successful load; the computed properties below read it through
        /// null-conditional access.
        /// </summary>
        AvailableShiftDetailsModel _shiftModel;

        bool _isCancelButtonVisible;
        bool _isDenyButtonVisible;
        bool _isPickUpButtonVisible;

        string _firstName;
        string _lastName;

        ICommand _cancelCommand;
        ICommand _denyCommand;
        ICommand _pickUpCommand;

        #endregion

        #region Constructors

        public AvailableShiftDetailsViewModel()
        {
            PageTitle = Labels.ShiftDetails;
        }

        #endregion

        #region Properties

        AvailableShiftsService AvailableShiftsService { get; } = IoC.Container.Resolve<AvailableShiftsService>();

        public long ShiftId { get; set; }

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        /// <summary>
        /// Returns Unknown before a load, which makes IsSwapRequest and IsOpenOrOfferRequest both
        /// false.
        /// </summary>
        public ShiftRequestType RequestType { get { return _shiftModel?.ShiftRequestType ?? ShiftRequestType.Unknown; } }

        public ImageSource RequestImageSource
        {
            // Only Open shows the post image; Offer, Swap and Unknown all show the offer image.
            get { return RequestType == ShiftRequestType.Open ? ImageSource.FromFile("post") : ImageSource.FromFile("offer"); }
        }

        public string RequestTypeText
        {
            // Open uses the PostedBy format and every other type uses OfferedBy. The placeholder
            // receives the first and last names joined by a space, so with both null it receives a
            // single space.
            get { return string.Format(RequestType == ShiftRequestType.Open ? Labels.PostedBy : Labels.OfferedBy, FirstName + " " + LastName); }
        }

        public bool IsSwapRequest
        {
            get { return RequestType == ShiftRequestType.Swap; }
        }

        public bool IsOpenOrOfferRequest
        {
            get { return RequestType == ShiftRequestType.Open || RequestType == ShiftRequestType.Offer; }
        }

        public string Message
        {
            get { return _shiftModel?.Message; }
        }

        /// <summary>
        /// Write-only from outside. PopulateDataAsync calls into it without a null check, so it
        /// must be assigned before loading.
        /// </summary>
        public ShiftInfoViewModel ShiftInfo { private get; set; }

        public AvailableShiftInfoViewModel ShiftInfoWithSwap { private get; set; }

        public bool IsCancelButtonVisible
        {
            get { return _isCancelButtonVisible; }
            set { SetProperty(ref _isCancelButtonVisible, value); }
        }

        public bool IsDenyButtonVisible
        {
            get { return _isDenyButtonVisible; }
            set { SetProperty(ref _isDenyButtonVisible, value); }
        }

        public bool IsPickUpButtonVisible
        {
            get { return _isPickUpButtonVisible; }
            set { SetProperty(ref _isPickUpButtonVisible, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new command is built on each read. It sets IsRefreshing, calls PopulateData, then
        /// queues a main-thread dispatch that clears the flag.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new ThreadSafeCommand(() =>
                {
                    IsRefreshing = true;
                    PopulateData();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsRefreshing = false;
                    });
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand =
                    new ThreadSafeCommand(async () =>
                    {
                        // The toast and the analytics action apply only when the service's first
                        // returned flag is true.
                        await RunShiftAction(
                            () => AvailableShiftsService.CancelShiftAsync(_shiftModel.Id),
                            Messages.Shift.Constants.ShiftRequestCancelledMessage,
                            () =>
                            {
                                AnalyticsService.TrackEvent(new CancelEvent(ActionObject.PickUpRequest, _shiftModel.Id, true));
                            }).ConfigureAwait(false);
                    }));
            }
        }

        public ICommand DenyCommand
        {
            get
            {
                return _denyCommand ?? (_denyCommand =
                    new ThreadSafeCommand(async () =>
                    {
                        await RunShiftAction(
                            () => AvailableShiftsService.DenyShiftAsync(_shiftModel.Id),
                            Messages.Shift.Constants.ShiftRequestDeniedMessage,
                            () => AnalyticsService.TrackEvent(new DenyEvent(_shiftModel.Id, true))).ConfigureAwait(false);
                    }));
            }
        }

        public ICommand PickUpCommand
        {
            get
            {
                return _pickUpCommand ?? (_pickUpCommand =
                    new ThreadSafeCommand(async () =>
                    {
                        // A rendered shift, or one with optional notes, goes straight to the
                        // pick-up call. Otherwise the notes page opens modally with the shift
                        // start date, and no pick-up request is sent from here.
                        if (!_shiftModel.IsRendered && !_shiftModel.IsNotesEntryOptional)
                        {
                            await Nav.PushModal(() => new ShiftNotesPage(
                                _shiftModel.ShiftStartDate,
                                false)).ConfigureAwait(false);
                        }
                        else
                        {
                            await RunShiftAction(
                                () => AvailableShiftsService.PickUp(_shiftModel),
                                Messages.Shift.Constants.ShiftRequestPickedUpMessage,
                                () => AnalyticsService.TrackEvent(new PickUpEvent(RequestType, _shiftModel.Id, true))).ConfigureAwait(false);
                        }
                    }));
            }
        }

        #endregion

        #region Methods

        protected override async Task PopulateDataAsync()
        {
            var result = await AvailableShiftsService.GetAvailableShiftDetailsAsync(ShiftId).ConfigureAwait(false);
            // The result goes to ShowError before Success is checked; a server-internal error
            // supplies the Alert title, and other errors pass null.
            await BaseApp.ShowError(result, result.Error.IsServerInternal ? Labels.Alert : null).ConfigureAwait(false);

            if (result.Success)
            {
                _shiftModel = result.Data;

                // Exactly one of the two info view models gets items, and the other is set to null
                // so a list from an earlier load does not remain.
                if (_shiftModel.SwapInfo == null)
                {
                    ShiftInfo.SetShiftModel(_shiftModel, showCoworkers: true, _shiftModel.OverridesNaAvailability);
                    ShiftInfoWithSwap.InfoItems = null;
                }
                else
                {
                    ShiftInfo.InfoItems = null;

                    ShiftInfoWithSwap.SetShiftModel(_shiftModel);
                }

                FirstName = _shiftModel.CreatorFirstName;
                LastName = _shiftModel.CreatorLastName;
                IsCancelButtonVisible = _shiftModel.DisplayCancelBtn;
                IsDenyButtonVisible = _shiftModel.DisplayDenyBtn;
                IsPickUpButtonVisible = _shiftModel.DisplayPickupBtn;
                // These properties have no setters and are computed from _shiftModel, so they are
                // refreshed by hand after the model changes.
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(RequestType));
                OnPropertyChanged(nameof(IsSwapRequest));
                OnPropertyChanged(nameof(IsOpenOrOfferRequest));
                OnPropertyChanged(nameof(RequestImageSource));
                OnPropertyChanged(nameof(RequestTypeText));
            }
            else
            {
                // A failed load leaves the page.
                Back();
            }
        }

        /// <summary>
        /// The service call returns (needCallAction, needBack). IsLoading is set first. When
        /// needBack is true, the page goes back and returns before IsLoading is reset. Example:
        /// (true, true) runs the analytics action, stores the toast, then navigates back. (false,
        /// false) only toggles loading on and off.
        /// </summary>
        async Task RunShiftAction(Func<Task<(bool, bool)>> func, string toastMessage, Action onSuccessAction = null)
        {
            IsLoading = true;

            var (needCallAction, needBack) = await func.Invoke().ConfigureAwait(false);

            if (needCallAction)
            {
                onSuccessAction?.Invoke();

                // Stored on a static property of AvailableShiftsViewModel, so the value outlives
                // this page.
                AvailableShiftsViewModel.ToastMessage = toastMessage;
            }

            if (needBack)
            {
                Back();

                return;
            }

            IsLoading = false;
        }

        #endregion
    }
}
