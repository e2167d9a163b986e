/*
 * Lets the user propose swapping one of their shifts with another employee's shift. It shows both
 * shifts in two ShiftInfoView child views, the other employee's name with a tappable Change link,
 * an optional message editor and a submit button, all bound to SwapViewModel. SetContext hands the
 * child views' view models to SwapViewModel, and SaveState and RestoreState copy the shifts, name
 * and flags to and from PageState. Much of the code keeps the editor visible above the soft
 * keyboard: keyboard and editor-size events call FixScrollPosition, the Android window resizes
 * while the page is shown, and on Android the submit button hides while the editor has focus.
 */
using System;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Converters;
using NordaTia.Models.Shift;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Swap;
using NordaTia.Views.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.Pages.Swap
{
    public class SwapPage : BaseNavigationPage<SwapViewModel>, IRestorablePage<SwapPage.PageState>
    {
        /// <summary>
        /// One of two image sizes chosen by DeviceExtensions.OnDevice; it is used for both the
        /// width and the height of the swap icon.
        /// </summary>
        private readonly int ImageSize = DeviceExtensions.OnDevice<int>(17, 24);
        private ShiftInfoView _myInfoView;
        private ShiftInfoView _employeeInfoView;
        private ExtendedLabel _myNameLabel;
        private ExtendedLabel _employeeNameLabel;
        private ExtendedLabel _changeLabel;
        private Frame _editorFrame;
        private ExtendedEditor _messageEditor;
        private TapGestureRecognizer _changeGestureRecognizer;
        private Image _swapImage;
        private ScrollView _scrollView;
        private ExtendedButton _submitButton;
        private Grid _grid;
        /// <summary>
        /// Height of the most recently shown keyboard; it is not cleared when the keyboard hides,
        /// so later scrolls reuse the last value.
        /// </summary>
        private double _keyboardHeight;

        public SwapPage() : base(true, false, false, true)
        {
        }

        /// <summary>
        /// Used to rebuild the page from saved state; the parameterless constructor runs first, so
        /// ViewModel exists before the state is copied in.
        /// </summary>
        public SwapPage(PageState state) : this()
        {
            RestoreState(state);
        }

        /// <summary>
        /// ActionSource is declared on the BaseActionCallerState base class, which is why PageState
        /// below does not list it.
        /// </summary>
        public PageState SaveState()
        {
            return new PageState
            {
                MyShift = ViewModel.MyShift,
                EmployeeShift = ViewModel.EmployeeShift,
                EmployeeName = ViewModel.EmployeeName,
                IsEmployeeNameHighlighted = ViewModel.IsEmployeeNameHighlighted,
                IsNeedSkipPrevPage = ViewModel.IsNeedSkipPrevPage,
                ActionSource = ViewModel.ActionSource
            };
        }

        public void RestoreState(PageState state)
        {
            ViewModel.MyShift = state.MyShift;
            ViewModel.EmployeeShift = state.EmployeeShift;
            ViewModel.EmployeeName = state.EmployeeName;
            ViewModel.IsEmployeeNameHighlighted = state.IsEmployeeNameHighlighted;
            ViewModel.IsNeedSkipPrevPage = state.IsNeedSkipPrevPage;
            ViewModel.ActionSource = state.ActionSource;
        }

        /// <summary>
        /// Only the show case is handled: the keyboard rectangle's height is stored and the scroll
        /// view is moved so the editor sits above the keyboard. A hide event leaves the scroll
        /// position alone.
        /// </summary>
        public override void OnKeyboardShowHideInRectangle(bool isShow, Rectangle rectangle)
        {
            base.OnKeyboardShowHideInRectangle(isShow, rectangle);
            if (isShow)
            {
                _keyboardHeight = rectangle.Height;
                FixScrollPosition();
            }
        }

        /// <summary>
        /// The two ShiftInfoView instances are created and added to Subviews before
        /// base.Initialize, while every other control is built after it. SetContext later reads
        /// their ViewModel properties, so they must exist by then.
        /// </summary>
        protected override void Initialize()
        {
            _myInfoView = new ShiftInfoView();
            _employeeInfoView = new ShiftInfoView();

            Subviews.Add(_myInfoView);
            Subviews.Add(_employeeInfoView);
            
            base.Initialize();
            _myNameLabel = new ExtendedLabel
            {
                Margin = new Thickness
                {
                    Left = NordaTia.Resources.AppResources.Constants.FramePadding, Top = 20
                },
                Text = Labels.MyShift,
                AutomationId = $"{GetType().Name}__myNameLabel",
            };

            _employeeNameLabel = new ExtendedLabel
            {
                Margin = new Thickness
                {
                    Left = NordaTia.Resources.AppResources.Constants.FramePadding
                },
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = $"{GetType().Name}__employeeNameLabel",
            };
            
            // Kept in a field so AddBindings can bind ChangeCommand to it; tapping the Change
            // label then runs that command.
            _changeGestureRecognizer = new TapGestureRecognizer();
            _changeLabel = new ExtendedLabel
            {
                Margin = new Thickness
                {
                    Right = NordaTia.Resources.AppResources.Constants.FramePadding
                },
                Text = Labels.Change,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = $"{GetType().Name}__changeLabel",
                GestureRecognizers = { _changeGestureRecognizer }
            };

            _swapImage = new Image
            {
                Margin = new Thickness
                {
                    Top = NordaTia.Resources.AppResources.Constants.FramePadding
                },
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                AutomationId = $"{GetType().Name}__swapImage",
                Source = ImageSource.FromFile("swap"),
                HorizontalOptions = LayoutOptions.Center
            };

            _submitButton = new ExtendedButton
            {
                Text = Labels.Submit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                AutomationId = $"{GetType().Name}__submitButton",
                ContentInsets = NordaTia.Resources.AppResources.SafeAreaResources.ButtonMainContentInsets
            };

            // AutoSize grows the editor as its text changes, up to MaxHeight, and each growth
            // raises SizeChanged, which re-scrolls. MaxLength caps the message at 125 characters.
            _messageEditor = new ExtendedEditor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                Placeholder = Labels.MessagePlaceholder,
                VerticalOptions = LayoutOptions.Start,
                BorderWidth = 0,
                MaxLength = 125,
                CornerRadius = 0,
                MaxHeight = NordaTia.Resources.AppResources.Constants.MaxEditorHeight,
                AutomationId = $"{GetType().Name}__messageEditor",
            };

            _editorFrame = new Frame
            {
                Content = _messageEditor, BackgroundColor = Color.White, VerticalOptions = LayoutOptions.StartAndExpand,
                HasShadow = false,
                CornerRadius = NordaTia.Resources.AppResources.Constants.FrameCornerRadius,
                Padding = new Thickness(NordaTia.Resources.AppResources.Constants.FramePadding,
                    NordaTia.Resources.AppResources.Constants.FrameCornerRadius)
            };

            // The star column gives the employee name all spare width, truncated at the tail, and
            // the Auto column fits the Change label; both cells are filled in BuildLayout.
            _grid = new Grid
            {
                Padding = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto},
                }
            };

            // Everything except the submit button scrolls, so the button stays outside the scroll
            // view.
            _scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = new StackLayout
                {
                    Spacing = 10,
                    Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                    Children = { _myNameLabel, _myInfoView, _swapImage, _grid, _employeeInfoView, _editorFrame, }
                }
            };

        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            _grid.Children.Add(_employeeNameLabel, 0, 0);
            _grid.Children.Add(_changeLabel, 1, 0);
            // Replaces the page content with a stack of the scroll view and the submit button,
            // keeping the button below the scrolling area.
            Content = new StackLayout
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                Children = { _scrollView, _submitButton, }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            
            _submitButton.SetStyle(NordaTia.Resources.AppResources.Styles.Buttons.ButtonMain);
            _myNameLabel.SetStyle(NordaTia.Resources.AppResources.Styles.EmployeeLabelStyle);
            _employeeNameLabel.SetStyle(NordaTia.Resources.AppResources.Styles.EmployeeLabelStyle);
            _changeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftDetails.InfoLink);
            _messageEditor.SetStyle(NordaTia.Resources.AppResources.Styles.Entries.MessageEntryStyle);
        }

        /// <summary>
        /// Gives SwapViewModel references to the child views' own view models, so it can reach both
        /// shift displays through them.
        /// </summary>
        protected override void SetContext()
        {
            base.SetContext();
            ViewModel.MyShiftInfo = _myInfoView.ViewModel;
            ViewModel.EmployeeShiftInfo = _employeeInfoView.ViewModel;
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            _employeeNameLabel.SetBinding(Label.TextProperty, nameof(ViewModel.EmployeeName));
            // The boolean highlight flag goes through TimeHighlightColorConverter to become the
            // name label's text colour.
            _employeeNameLabel.SetBinding(Label.TextColorProperty, nameof(ViewModel.IsEmployeeNameHighlighted),
                converter: new TimeHighlightColorConverter());
            _changeGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ChangeCommand));
            _submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SubmitCommand));
            _messageEditor.SetBinding(Editor.TextProperty, nameof(ViewModel.Message));
            _messageEditor.SizeChanged += OnMessageEditorSizeChanged;
            // The focus handlers that hide and show the submit button are attached only on
            // Android. RemoveBindings detaches them under the same check, so attach and detach
            // stay paired.
            if (Device.RuntimePlatform == Device.Android)
            {
                _messageEditor.Focused += OnMessageEditorFocused;
                _messageEditor.Unfocused += OnMessageEditorUnfocused;
            }
        }

        /// <summary>
        /// Undoes AddBindings in reverse order and calls base last, mirroring AddBindings, which
        /// calls base first.
        /// </summary>
        protected override void RemoveBindings()
        {
            
            if (Device.RuntimePlatform == Device.Android)
            {
                _messageEditor.Unfocused -= OnMessageEditorUnfocused;
                _messageEditor.Focused -= OnMessageEditorFocused;
            }

            _messageEditor.SizeChanged -= OnMessageEditorSizeChanged;
            _messageEditor.RemoveBinding(Editor.TextProperty);
            _submitButton.RemoveBinding(Button.CommandProperty);
            _changeGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _employeeNameLabel.RemoveBinding(Label.TextColorProperty);
            _employeeNameLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Switches the Android window to resize with the soft keyboard while this page is
            // shown, so the layout shrinks instead of panning. PopulateData then reloads the view
            // model each time the page appears.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            ViewModel.PopulateData();
        }

        protected override void OnDisappearing()
        {
            // Restores pan mode before leaving, so pages shown afterwards are not left in resize
            // mode.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
            base.OnDisappearing();
        }
        
        private void OnMessageEditorSizeChanged(object sender, EventArgs e)
        {
            // Skipped while the editor is empty, so size changes of an empty editor do not move
            // the scroll view.
            if (!string.IsNullOrEmpty(_messageEditor.Text))
            {
                FixScrollPosition();
            }
        }

        /// <summary>
        /// Android only: hiding the submit button while the editor has focus frees the space it
        /// takes in the stack above the keyboard.
        /// </summary>
        private void OnMessageEditorFocused(object sender, FocusEventArgs e)
        {
            _submitButton.IsVisible = false;
        }

        private void OnMessageEditorUnfocused(object sender, FocusEventArgs e)
        {
            _submitButton.IsVisible = true;
        }

        /// <summary>
        /// The target offset is the editor frame's bottom minus the keyboard height minus the
        /// submit button height; for example, 900 - 300 - 60 = 540. The scroll is posted to the
        /// main thread, runs without animation, and its returned task is not awaited.
        /// </summary>
        private void FixScrollPosition()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _scrollView.ScrollToAsync(0,
                    _editorFrame.Bounds.Bottom - _keyboardHeight - _submitButton.Height, 
                    false);
            });
        }

        /// <summary>
        /// Filled by SaveState and read by RestoreState; ActionSource comes from the base class.
        /// </summary>
        public class PageState : Models.BaseActionCallerState
        {
            public ScheduleShiftModel MyShift { get; set; }
            public SwapShiftModel EmployeeShift { get; set; }
            public string EmployeeName { get; set; }
            public bool IsEmployeeNameHighlighted { get; set; }
            public bool IsNeedSkipPrevPage { get; set; }
        }
    }
}
