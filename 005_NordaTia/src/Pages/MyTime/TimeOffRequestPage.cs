/*
 * Builds the time off request form: an all-day switch, start and end date-time rows, a message
 * editor limited to 125 characters, and a submit button whose command, enabled state and opacity
 * follow the view model. The three row views receive the view model's child view models and are
 * added to Subviews before base initialization. SelectedTimeIndex is bound from the view model,
 * and each change scrolls to the start row (1), the end row (2) or the top (any other value).
 * Focusing the message editor deselects both time rows. SaveState and RestoreState pass the form
 * values through State.
 */
using System;
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using Multilingual = NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime.TimeOffRequest;
using NordaTia.Views.MyProfile;
using NordaTia.Views.MyTime.TimeOffRequest;
using Xamarin.Forms;

namespace NordaTia.Pages.MyTime
{
    public class TimeOffRequestPage : BaseNavigationPage<TimeOffRequestViewModel>, IRestorablePage<State>
    {
        public static readonly BindableProperty SelectedTimeIndexProperty = BindingHelper.Create<TimeOffRequestPage, int>(nameof(SelectedTimeIndex));

        public int SelectedTimeIndex
        {
            get => (int)GetValue(SelectedTimeIndexProperty);
            set => SetValue(SelectedTimeIndexProperty, value);
        }

        RowSwitchView _allDayView;
        TimeOffRequestDateTimeLayoutView _startTimeView;
        TimeOffRequestDateTimeLayoutView _endTimeView;
        ExtendedButton _submitButton;
        ExtendedEditor _messageTextInput;
        StackLayout _mainLayout;
        ScrollView _scrollView;

        public TimeOffRequestPage() : base(true, false, false, true, false)
        {
        }

        /// <summary>
        /// ViewModel already exists once the parameterless constructor has run, so the dates can be
        /// set on it here.
        /// </summary>
        public TimeOffRequestPage(DateTime minDate, DateTime startDate) : this()
        {
            ViewModel.InitWithDates(minDate, startDate);
        }

        #region IRestorablePage

        /// <summary>
        /// MinimumDate is stored in LocationDate and TimeOffDateStart in its own field, so
        /// RestoreState can pass them back to InitWithDates in the order the constructor uses:
        /// minimum date, then start date.
        /// </summary>
        public State SaveState()
        {
            return new State
            {
                AllDay = ViewModel.AllDayViewModel.IsToggled,
                StartDate = ViewModel.StartTimeViewModel.DateTime,
                EndDate = ViewModel.EndTimeViewModel.DateTime,
                Message = ViewModel.Message,
                TimeOffDateStart = ViewModel.TimeOffDateStart,
                LocationDate = ViewModel.MinimumDate
            };
        }

        public void RestoreState(State state)
        {
            // Called first, with the same argument order as the constructor; the saved toggle,
            // times and message are then written over whatever it sets.
            ViewModel.InitWithDates(state.LocationDate, state.TimeOffDateStart);
            ViewModel.AllDayViewModel.IsToggled = state.AllDay;
            ViewModel.StartTimeViewModel.DateTime = state.StartDate;
            ViewModel.EndTimeViewModel.DateTime = state.EndDate;
            ViewModel.Message = state.Message;
            // Called only after both times and the toggle are restored, so it sees the final
            // values.
            ViewModel.CheckTime(false);
            ViewModel.FromRestoreState = true;
        }

        #endregion

        #region Lifecycle

        protected override void Initialize()
        {
            _allDayView = new RowSwitchView { ViewModel = ViewModel.AllDayViewModel, IsVisible = true };
            _startTimeView = new TimeOffRequestDateTimeLayoutView { ViewModel = ViewModel.StartTimeViewModel };
            _endTimeView = new TimeOffRequestDateTimeLayoutView { ViewModel = ViewModel.EndTimeViewModel };

            Subviews.Add(_allDayView);
            Subviews.Add(_startTimeView);
            Subviews.Add(_endTimeView);

            base.Initialize();

            // Starts disabled; after SetBindings, IsSubmitEnabled controls this state.
            _submitButton = new ExtendedButton { Text = Multilingual.Labels.Submit, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.End, DisableTextColor = Color.White, UseCustomDisableTextColor = true, ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets, IsEnabled = false };

            _messageTextInput = new ExtendedEditor
            {
                Placeholder = Multilingual.Labels.MessagePlaceholder,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                AutoSize = EditorAutoSizeOption.TextChanges,
                TextAlignment = TextAlignment.Start,
                MaxLength = 125,
                BorderWidth = 0,
                CornerRadius = 0,
                MaxHeight = AppResources.Constants.MaxEditorHeight,
                Margin = new Thickness { Left = 17.DeviceValue(), Right = 17.DeviceValue(), Top = 22.DeviceValue(), Bottom = 22.DeviceValue() },
                Keyboard = Keyboard.Text
            };
            // Unsubscribed in OnDisappearing.
            _messageTextInput.Focused += MessageFieldFocusedHandler;

            _mainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                Spacing = 0,
                Children = { _allDayView, _startTimeView, _endTimeView, _messageTextInput }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Only the form scrolls; the submit button is placed after the scroll view in the
            // outer stack, so it stays below the form.
            _scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = new StackLayout
                {
                    Spacing = 0,
                    BackgroundColor = AppResources.Colors.Background.LightGray,
                    VerticalOptions = LayoutOptions.Fill,
                    Children = { _mainLayout }
                }
            };

            Content = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
                Children = { _scrollView, _submitButton }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _submitButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
            _messageTextInput.SetStyle(AppResources.Styles.TimeOffRequestStyles.TimeOffMessageStyle);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _submitButton.SetBinding(Button.CommandProperty, nameof(TimeOffRequestViewModel.SubmitCommand));
            _submitButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsSubmitEnabled));
            // Opacity follows the same IsSubmitEnabled flag through DisableOpacityConverter, so a
            // disabled button also looks dimmed.
            _submitButton.SetBinding(VisualElement.OpacityProperty, nameof(ViewModel.IsSubmitEnabled), BindingMode.Default, new DisableOpacityConverter());

            _messageTextInput.SetBinding(Editor.TextProperty, nameof(TimeOffRequestViewModel.Message));
            this.SetBinding(SelectedTimeIndexProperty, nameof(ViewModel.SelectedTimeIndex));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only changes to SelectedTimeIndex, which arrive through the binding set in
            // SetBindings, move the scroll position.
            if (propertyName.Equals(nameof(SelectedTimeIndex)))
            {
                UpdateScrollPosition();
            }
        }

        protected override void OnDisappearing()
        {
            _messageTextInput.Focused -= MessageFieldFocusedHandler;

            base.OnDisappearing();
        }

        #endregion

        void UpdateScrollPosition()
        {
            // The scroll is queued on the main thread, and the ScrollToAsync calls are not
            // awaited.
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (SelectedTimeIndex)
                {
                    case 1:
                        _scrollView.ScrollToAsync(_startTimeView, ScrollToPosition.MakeVisible, true);
                        break;

                    case 2:
                        _scrollView.ScrollToAsync(_endTimeView, ScrollToPosition.MakeVisible, true);
                        break;

                    // Index 0 and any value other than 1 or 2 scroll back to the top.
                    default:
                        _scrollView.ScrollToAsync(0, 0, true);
                        break;
                }
            });
        }

        void MessageFieldFocusedHandler(object sender, FocusEventArgs e)
        {
            // Typing a message clears the selection on both time rows.
            ViewModel.EndTimeViewModel.IsSelected = false;
            ViewModel.StartTimeViewModel.IsSelected = false;
        }
    }
}
