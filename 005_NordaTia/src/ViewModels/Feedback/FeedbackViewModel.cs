/*
 * Shows per-metric feedback for a worked shift and submits it. The caller sets FeedbackModels and
 * IsEligibleForFeedBack and then calls InitFeedback. InitFeedback snapshots each metric into
 * PreviousMetricState, sets the visibility and edit flags, and fills FeedbackMetricsSource with
 * emotion view models that share CheckChangeCommand. That command enables saving when any value
 * differs from the snapshot. Save sends the models and pops the page, while Back restores the
 * snapshot values first.
 */
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Resources.Multilingual;
using Common.Services;
using Common.ViewModels;
using Core.Collections;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.MyShiftsWorked;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyShiftsWorked;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Feedback
{
    [AnalyticsPage("Feedback")]
    public class FeedbackViewModel : BaseNavigationPageViewModel
    {
        private readonly MyShiftsWorkedService MyShiftsWorkedService;
        private ICommand _checkChangeCommand;
        private bool _isDisabledWithValues = true;
        private bool _isMetricsVisible;
        private bool _isSaveButtonEnabled;
        private bool _canUpdateMetric;
        public ExtendedObservableCollection<FeedbackEmotionViewModel> FeedbackMetricsSource { get; } = new ExtendedObservableCollection<FeedbackEmotionViewModel>();
        public bool IsEligibleForFeedBack { get; set; }
        public IList<FeedbackModel> FeedbackModels { get; set; }
        /// <summary>
        /// Holds a copy of each metric's id and value taken in InitFeedback, used to detect changes
        /// and to undo them on Back.
        /// </summary>
        public List<FeedbackModel> PreviousMetricState = new List<FeedbackModel>();

        public ICommand CheckChangeCommand => _checkChangeCommand ?? (_checkChangeCommand = new ThreadSafeCommand((arg) =>
        {
            var model = arg as FeedbackModel;

            FeedbackModels
                .Where((t) => t.MetricId == model.MetricId)
                .Select((v) => v.MetricValue = model.MetricValue);

            // A null snapshot value counts as 0, so a metric that started unset and is still 0
            // does not enable saving, while one now set to 3 does.
            IsSaveEnabled = FeedbackModels.Any(v => v.MetricValue != PreviousMetricState.FirstOrDefault(x => x.MetricId == v.MetricId).MetricValue.GetValueOrDefault());
        }, 300));

        public FeedbackViewModel()
        {
            PageTitle = Labels.Feedback;
            MyShiftsWorkedService = IoC.Container.Resolve<MyShiftsWorkedService>();
        }

        public bool IsMetricsVisible
        {
            get => _isMetricsVisible;
            set => SetProperty(ref _isMetricsVisible, value);
        }
        public bool IsDisabledWithValues
        {
            get => _isDisabledWithValues;
            set
            {
                SetProperty(ref _isDisabledWithValues, value);
                OnPropertyChanged();
            }
        }
        public bool CanUpdateMetric
        {
            get => _canUpdateMetric;
            set => SetProperty(ref _canUpdateMetric, value);
        }
        public bool IsSaveEnabled
        {
            get
            {
                return _isSaveButtonEnabled;
            }
            set => SetProperty(ref _isSaveButtonEnabled, value);
        }

        /// <summary>
        /// FeedbackModels and IsEligibleForFeedBack must be set before this call. The snapshot
        /// stores new objects, so later edits to the models leave it unchanged.
        /// </summary>
        public void InitFeedback()
        {
            FeedbackModels.ToList().ForEach((x) =>
            {
                PreviousMetricState.Add(new FeedbackModel()
                {
                    MetricId = x.MetricId,
                    MetricValue = x.MetricValue
                });
            });

            // A metric counts as answered only when its value is neither null nor 0.
            var hasMetricValue = FeedbackModels.Any(x => x.MetricValue != null && x.MetricValue != 0);

            // If eligible, the metrics are editable and visible. If not eligible but answered,
            // they are visible and read-only through IsDisabledWithValues. Otherwise they are
            // hidden.
            IsCancelOnBackButton = CanUpdateMetric = IsEligibleForFeedBack;

            IsMetricsVisible = IsEligibleForFeedBack || hasMetricValue;

            IsDisabledWithValues = !IsEligibleForFeedBack && hasMetricValue;

            var feedbackMetricsSource = new List<FeedbackEmotionViewModel>();

            foreach (var feedbackModel in FeedbackModels)
            {
                feedbackMetricsSource.Add(new FeedbackEmotionViewModel(feedbackModel)
                {
                    CheckChangedCommand = CheckChangeCommand,
                    IsCanUpdate = IsEligibleForFeedBack
                });
            }

            // The bound collection is filled on the main thread in one batch after the items are
            // built on the calling thread.
            Device.BeginInvokeOnMainThread(() =>
                    {
                        FeedbackMetricsSource.AddRange(feedbackMetricsSource);
                    });

        }

        public override async Task Save(object arg)
        {
            // Saving is disabled while the request runs and is turned back on afterwards, whether
            // the request succeeded or failed.
            IsSaveEnabled = false;

            var sendResult = await MyShiftsWorkedService.SendFeedbackAsync(FeedbackModels.ToList()).ConfigureAwait(false);

            if (sendResult.Success)
            {
                #region Show toast message

                // The page second from the top is the one the pop reveals. The toast goes to the
                // worked-shift details view model when that page is underneath and to the week
                // view otherwise, so the stack must hold at least two pages.
                if (Nav.Instance.NavigationStack[Nav.Instance.NavigationStack.Count - 2] is Pages.MyShiftsWorked.WorkedShiftDetailsPage)
                {
                    WorkedShiftDetailsViewModel.ToastMessage = Labels.ShiftFeedbackSubmitted;
                }
                else
                {
                    BaseWeekViewModel.ToastMessage = Labels.ShiftFeedbackSubmitted;
                }

                #endregion

                await Nav.Instance.Pop().ConfigureAwait(false);
            }
            else
            {
                await BaseApp.ShowError(sendResult).ConfigureAwait(false);
            }

            IsSaveEnabled = true;
        }

        public override void Back()
        {
            // ToList forces the lazy Select to run, which writes each snapshot value back into its
            // model so abandoned edits are undone.
            FeedbackModels.ToList().Select((x)=> 
            {
                x.MetricValue = PreviousMetricState.FirstOrDefault(t => t.MetricId == x.MetricId).MetricValue;

                return x;
            }).ToList();

            base.Back();
        }
    }
}
