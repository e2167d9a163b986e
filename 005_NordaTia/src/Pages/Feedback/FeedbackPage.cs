/*
 * Shows a feedback screen made of emotion-metric views generated from the view model's metric
 * source, an info label, two "feedback disabled" messages and a save button, whose visibility all
 * follows view-model flags. The page is filled either from a list of feedback models plus an
 * eligibility flag, or from a restored State that also brings back save enablement and the
 * previous metric state. In both paths, InitFeedback runs after the inputs are set. A
 * PropertyChanging handler, attached in Initialize and detached in OnDisappearing, changes how the
 * metrics layout expands whenever the "disabled with values" label's visibility changes.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using Common.UI.Views;
using NordaTia.Models.MyShiftsWorked;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;
using NordaTia.ViewModels.Feedback;

namespace NordaTia.Pages.Feedback
{
    public class FeedbackPage : BaseNavigationPage<FeedbackViewModel>, IRestorablePage<FeedbackPage.State>
    {
        #region Fields

        ExtendedLabel _feedbackInfoLabel;
        ExtendedLabel _feedbackWithValuesDisabledLabel;
        ExtendedLabel _feedbackDisabledLabel;
        ExtendedButton _saveButton;
        StackLayout _metricsLayout;

        #endregion

        #region Init

        public FeedbackPage() : base(true, false, false, true, false)
        {
        }

        #endregion

        #region RestorablePage

        /// <summary>
        /// Chains to the parameterless constructor so the base page is set up first. InitFeedback
        /// is called only after both the eligibility flag and the models are assigned.
        /// </summary>
        public FeedbackPage(IList<FeedbackModel> feedbackModels, bool isEligibleForFeedBack) : this()
        {
            ViewModel.IsEligibleForFeedBack = isEligibleForFeedBack;
            ViewModel.FeedbackModels = feedbackModels;
            ViewModel.InitFeedback();
        }

        /// <summary>
        /// PreviousMetricState is assigned after InitFeedback, so the saved value wins over
        /// anything InitFeedback may assign to it.
        /// </summary>
        public void RestoreState(State state)
        {
            ViewModel.FeedbackModels = state.FeedbackModels;
            ViewModel.IsSaveEnabled = state.IsSaveEnabled;
            ViewModel.IsEligibleForFeedBack = state.IsEligibleForFeedBack;
            ViewModel.InitFeedback();
            ViewModel.PreviousMetricState = state.FeedbackPreviousState;
        }

        /// <summary>
        /// ToList copies the view model's models into a new List, which the State type requires.
        /// The previous-state list is stored as the same reference.
        /// </summary>
        public State SaveState() =>
            new State
            {
                FeedbackModels = ViewModel.FeedbackModels.ToList(),
                FeedbackPreviousState = ViewModel.PreviousMetricState,
                IsEligibleForFeedBack = ViewModel.IsEligibleForFeedBack,
                IsSaveEnabled = ViewModel.IsSaveEnabled
            };

        #endregion

        #region Override

        protected override void Initialize()
        {
            base.Initialize();

            _feedbackInfoLabel = new ExtendedLabel
            {
                Text = Labels.FeedbackOnThisShift,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = DeviceExtensions.DeviceValue(20)
            };

            _feedbackWithValuesDisabledLabel = new ExtendedLabel
            {
                Text = Labels.FeedBackIsDisabled,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = DeviceExtensions.DeviceValue(20)
            };
            // Lets the metrics layout react to this label being shown or hidden; the handler is
            // removed in OnDisappearing.
            _feedbackWithValuesDisabledLabel.PropertyChanging += _feedbackWithValuesDisabledLabel_PropertyChanging;

            _feedbackDisabledLabel = new ExtendedLabel
            {
                Text = Labels.FeedBackIsDisabled,
                IsVisible = false,
                MaxRowsCount = 2,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness
                {
                    Top = DeviceExtensions.DeviceValue(55)
                },
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            _saveButton = new ExtendedButton
            {
                Text = Common.Resources.Multilingual.CommonLabels.Save,
                VerticalOptions = LayoutOptions.End,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                IsVisible = false,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets
            };

            // The factory ignores its item argument, so each item in the bound source gets a fresh
            // FeedbackEmotionsView.
            _metricsLayout = new TemplatedStackLayout(obj => new FeedbackEmotionsView(),
                null)
            {
                Spacing = DeviceExtensions.DeviceValue(10),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness
                {
                    Left = DeviceExtensions.DeviceValue(10),
                    Right = DeviceExtensions.DeviceValue(10)
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness
                        {
                            Top = DeviceExtensions.DeviceValue(10)
                        },
                        Spacing = 10,
                        Children =
                        {
                            _feedbackInfoLabel,
                            _metricsLayout,
                            _feedbackDisabledLabel,
                            _feedbackWithValuesDisabledLabel,
                            _saveButton
                        }
                    },
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _feedbackInfoLabel.SetStyle(NordaTia.Resources.AppResources.Styles.Feedback.FeedbackInfoStyle);
            _feedbackWithValuesDisabledLabel.SetStyle(NordaTia.Resources.AppResources.Styles.Feedback.FeedbackWithValuesDisabledStyle);
            _feedbackDisabledLabel.SetStyle(NordaTia.Resources.AppResources.Styles.Feedback.FeedbackIsDisabledStyle);
            _saveButton.SetStyle(NordaTia.Resources.AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _metricsLayout.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(ViewModel.FeedbackMetricsSource));

            _metricsLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.IsMetricsVisible));
            
            _feedbackInfoLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.CanUpdateMetric));
            
            _feedbackWithValuesDisabledLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsDisabledWithValues));
            
            // Inverts IsMetricsVisible, so the disabled message is shown exactly when the metrics
            // are hidden.
            _feedbackDisabledLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsMetricsVisible), converter: new GenericValueConverter<bool, bool>(value => !value));

            _saveButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            // Enablement and opacity both follow IsSaveEnabled, with opacity derived through
            // DisableOpacityConverter. The custom white disabled text colour set in Initialize
            // applies while the button is disabled.
            _saveButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSaveEnabled));
            _saveButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSaveEnabled),
                converter: new DisableOpacityConverter());
            // The save button and the info label share the CanUpdateMetric flag, so they appear
            // and disappear together.
            _saveButton.SetBinding(IsVisibleProperty, nameof(ViewModel.CanUpdateMetric));
        }

        protected override void OnDisappearing()
        {
            // Detaching the handler here ends its link to the label when the page goes away.
            _feedbackWithValuesDisabledLabel.PropertyChanging -= _feedbackWithValuesDisabledLabel_PropertyChanging;
            base.OnDisappearing();
        }

        #endregion

        #region Private

        /// <summary>
        /// Runs before the label's IsVisible changes. It reads the bound source flag directly: when
        /// the disabled-with-values label is shown, the metrics collapse to Start so that label
        /// (StartAndExpand) takes the spare height; otherwise the metrics take it.
        /// </summary>
        void _feedbackWithValuesDisabledLabel_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == IsVisibleProperty.PropertyName)
                _metricsLayout.VerticalOptions = ViewModel.IsDisabledWithValues
                    ? LayoutOptions.Start
                    : LayoutOptions.StartAndExpand;
        }

        #endregion

        #region Types

        /// <summary>
        /// Restorable snapshot holding the models, the previous metric state and both flags needed
        /// to rebuild the view model through RestoreState.
        /// </summary>
        public class State
        {
            public List<FeedbackModel> FeedbackModels { get; set; }
            public List<FeedbackModel> FeedbackPreviousState { get; set; }
            public bool IsEligibleForFeedBack { get; set; }
            public bool IsSaveEnabled { get; set; }
        }

        #endregion
    }
}
