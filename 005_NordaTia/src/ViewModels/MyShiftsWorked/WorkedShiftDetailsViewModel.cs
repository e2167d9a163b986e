/*
 * Shows one worked shift, with its location, date, times, hours, position, rate, type, sales and
 * tips. These appear as a single column or, when the shift was adjusted, as original values beside
 * adjusted ones. Setting Model rebuilds the rows, refreshes the adjustment and feedback
 * properties, and tracks a screen named after the adjustment state. FeedbackCommand opens the
 * feedback page on the model's feedback list, and PopulateDataAsync re-reads the feedback state
 * and shows any toast left in the static ToastMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.MyShiftsWorked;
using NordaTia.Pages.Feedback;
using Xamarin.Essentials;
using Xamarin.Forms;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared.Shifts;
using Newtonsoft.Json;
using Realms;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class WorkedShiftDetailsViewModel : BaseNavigationPageViewModel
    {
        /// <summary>
        /// Shown in place of any null value in either column.
        /// </summary>
        private const string MissingValue = "-";

        private bool _isFeedbackChecked;
        private WorkedShiftModel _model;
        private IList<ShiftInfoItemViewModel> _infoItems;
        private IList<DualShiftInfoItemViewModel> _dualInfoItems;

        public WorkedShiftDetailsViewModel()
        {
            PageTitle = Labels.ShiftDetails;
        }

        /// <summary>
        /// Static, so another page can leave a message for this page's next load, which shows and
        /// then clears it.
        /// </summary>
        public static string ToastMessage { get; set; }

        public WorkedShiftModel Model
        {
            get => _model;
            set
            {
                if (SetProperty(ref _model, value))
                {
                    UpdateInfoItems();
                    OnPropertyChanged(nameof(AdjustedBy));
                    OnPropertyChanged(nameof(AdjustmentReason));
                    OnPropertyChanged(nameof(IsFeedbackVisible));
                    OnPropertyChanged(nameof(IsFeedbackChecked));
                    // Names the screen WorkedShiftDetails.Adjusted or
                    // WorkedShiftDetails.NotAdjusted. Model must be non-null whenever it changes,
                    // since this line and UpdateInfoItems both read it.
                    AnalyticsService.TrackScreen($"WorkedShiftDetails.{(_model.IsAdjusted ? String.Empty : "Not")}Adjusted");
                }
            }
        }

        public IList<ShiftInfoItemViewModel> InfoItems
        {
            get => _infoItems;
            set => SetProperty(ref _infoItems, value);
        }

        public IList<DualShiftInfoItemViewModel> DualInfoItems
        {
            get => _dualInfoItems;
            set => SetProperty(ref _dualInfoItems, value);
        }

        /// <summary>
        /// Needs both the app-wide feedback switch and the shift's own flag; a null Model gives
        /// false.
        /// </summary>
        public bool IsFeedbackVisible => AppSettings.Instance.UserControls.FeedbackEnabled && Model?.IsFeedBackButtonVisible == true;

        /// <summary>
        /// Checked when any feedback metric has a nonzero value; null or zero metrics do not count.
        /// </summary>
        public bool IsFeedbackChecked => Model != null && Model.Feedback.Any(t => t.MetricValue.HasValue && t.MetricValue.Value != 0);

        public string AdjustedBy => Model?.AdjustedBy;

        public string AdjustmentReason => Model?.AdjustmentReason;

        /// <summary>
        /// The feedback page receives the model's feedback list and its eligibility flag.
        /// </summary>
        public ICommand FeedbackCommand => new ThreadSafeCommand(async () =>
        {
            await Nav.Instance.Push(()=> new FeedbackPage(Model.Feedback, Model.IsEligibleForFeedBack)).ConfigureAwait(false);
        }, 300);

        protected override async Task PopulateDataAsync()
        {
            // Raised on every load, not only when Model is replaced, so the checkmark follows the
            // current feedback values.
            OnPropertyChanged(nameof(IsFeedbackChecked));
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(ToastMessage, NordaTia.Resources.AppResources.Styles.ToastViewStyle);
                ToastMessage = null;
            }

            await base.PopulateDataAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds twelve rows in one pass. isDual is Model.IsAdjusted for every row, so the rows
        /// are either all plain or all dual.
        /// </summary>
        private void UpdateInfoItems()
        {
            // An unadjusted shift shows the business date in long form, with the label's spaces
            // turned into line breaks. An adjusted shift shows the short form in both columns, so
            // that row never highlights. The location (when adjusted), date, total and shift type
            // rows are marked as separated from the next row.
            var items = new ShiftInfoItemViewModel[]
            {
                CreateItemModel(Labels.Location, Model.IsAdjusted, Model.LocationName, isSingleValue: true, isSeparatedFromNext:Model.IsAdjusted),
                CreateItemModel(
                    Model.IsAdjusted ? Labels.BusinessDate: Labels.BusinessDate.Replace(" ", Environment.NewLine), Model.IsAdjusted,
                    Model.IsAdjusted ? Model.Date.ToString("ddd, MMM d") : Model.Date.ToLongDateString(), 
                    Model.Date.ToString("ddd, MMM d"),
                    isSeparatedFromNext: true),
                CreateItemModel(Labels.In, Model.IsAdjusted,
                    Model.OriginalInTime?.ToShortTimeString(), Model.AdjustedInTime?.ToShortTimeString()),
                CreateItemModel(
                    Labels.Out, Model.IsAdjusted,
                    Model.OriginalOutTime?.ToShortTimeString(), Model.AdjustedOutTime?.ToShortTimeString()),
                CreateItemModel(
                    Labels.Total, Model.IsAdjusted,
                    Model.OriginalHours.HasValue ?
                        $"{Model.OriginalHours?.ToNumberString()} {Labels.Hours}" : null,
                    Model.AdjustedHours.HasValue ?
                        $"{Model.AdjustedHours?.ToNumberString()} {Labels.Hours}" : null,
                    isSeparatedFromNext:true),
                CreateItemModel(Labels.Position, Model.IsAdjusted, Model.OriginalPosition, Model.AdjustedPosition),
                CreateItemModel(Labels.Rate, Model.IsAdjusted,Model.OriginalPayRate?.ToCurrencyString(),Model.AdjustedPayRate?.ToCurrencyString()),
                CreateItemModel(Labels.ShiftType, Model.IsAdjusted, Model.OriginalShiftType, Model.AdjustedShiftType, isSeparatedFromNext:true),
                CreateItemModel(Labels.ChargeSales, Model.IsAdjusted, Model.OriginalChargeSales?.ToCurrencyString(),Model.AdjustedChargeSales?.ToCurrencyString()),
                CreateItemModel(Labels.CashSales, Model.IsAdjusted, Model.OriginalCashSales?.ToCurrencyString(),Model.AdjustedCashSales?.ToCurrencyString()),
                CreateItemModel(Labels.ChargeTips, Model.IsAdjusted,Model.OriginalChargeTips?.ToCurrencyString(),Model.AdjustedChargeTips?.ToCurrencyString()),
                CreateItemModel(Labels.CashTips, Model.IsAdjusted,Model.OriginalCashTips?.ToCurrencyString(), Model.AdjustedCashTips?.ToCurrencyString())
            };
            
            // One list is filled and the other nulled, so only the list matching the adjustment
            // state is non-null.
            InfoItems = Model.IsAdjusted ? null : items;
            DualInfoItems = Model.IsAdjusted ? items.OfType<DualShiftInfoItemViewModel>().ToList() : null;
        }

        /// <summary>
        /// Returns a plain row when isDual is false, ignoring secondValue and isSingleValue;
        /// otherwise it returns a dual row.
        /// </summary>
        private ShiftInfoItemViewModel CreateItemModel(string label, bool isDual, string value,
            string secondValue = null, bool isSingleValue = false, bool isSeparatedFromNext = false)
        {
            if (!isDual)
            {
                return new ShiftInfoItemViewModel
                {
                    Label = label,
                    Value = value ?? MissingValue,
                    IsSeparatedFromNext = isSeparatedFromNext,
                };
            }

            // IsHighlighted compares the raw values before the dash is substituted. For example,
            // an In time of 9:00 AM against 9:15 AM highlights, 9:00 AM against null highlights
            // and shows a dash, and null against null does not; single-value rows never highlight.
            return new DualShiftInfoItemViewModel
            {
                Label = label,
                Value = value ?? MissingValue,
                SecondValue = secondValue ?? MissingValue,
                IsSeparatedFromNext = isSeparatedFromNext,
                IsHighlighted = value != secondValue && !isSingleValue,
                IsSingleValue = isSingleValue,
            };
        }
    }
}
