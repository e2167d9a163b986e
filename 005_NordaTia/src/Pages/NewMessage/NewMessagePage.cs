/*
 * Shows a compose screen for a new message: a tappable recipients row, a high-importance switch, a
 * subject editor and a message editor in a scroll view, with a Send button fixed under it. Every
 * control is bound to NewMessageViewModel. The view model supplies the recipients text, the send
 * and recipient-selection commands and whether sending is enabled, and it is asked to populate its
 * data each time the page appears. When the keyboard opens over the message editor, the editor's
 * container is resized to the space left and scrolled to the top. Saving and restoring the page
 * keeps importance, subject and message, but not the recipients.
 */
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.NewMessage;
using Xamarin.Essentials;
using Xamarin.Forms;
using AppColors = NordaTia.Resources.AppResources.Colors.AppColors;
using Buttons = NordaTia.Resources.AppResources.Styles.Buttons;
using Constants = Common.Resources.AppResources.Constants;
using NewMessageStyles = NordaTia.Resources.AppResources.Styles.NewMessage;
using SafeAreaResources = NordaTia.Resources.AppResources.SafeAreaResources;

namespace NordaTia.Pages.NewMessage
{
    public class NewMessagePage : BaseNavigationPage<NewMessageViewModel>, IRestorablePage<NewMessagePage.PageState>
    {
        /// <summary>
        /// Holds only the three user-entered values; the recipients are not part of it.
        /// </summary>
        public class PageState
        {
            public bool IsHighImportance { get; set; }
            public string Subject { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Device-dependent size used for both the width and the height of the forward arrow.
        /// </summary>
        private readonly int ImageSize = DeviceExtensions.OnDevice(10, 15);
        private ExtendedLabel _sendToLabel;
        private ExtendedLabel _recipientsLabel;
        private ExtendedLabel _highImportanceLabel;
        private ExtendedEditor _subjectEditor;
        private ExtendedEditor _messageEditor;
        private ExtendedSwitch _highImportanceSwitch;
        private Image _arrowImage;
        private TapGestureRecognizer _recipientsRecognizer;
        private ExtendedButton _sendButton;
        private ScrollView _scrollView;
        private ContentView _editorView;

        public NewMessagePage() : base(true, false, false) { }

        /// <summary>
        /// Receives the keyboard's rectangle. The editor container gets a fixed height only when
        /// the keyboard appears while the message editor has focus.
        /// </summary>
        public override void OnKeyboardShowHideInRectangle(bool isShow, Rectangle rectangle)
        {
            base.OnKeyboardShowHideInRectangle(isShow, rectangle);

            if (isShow && _messageEditor.IsFocused)
            {
                // The height is what remains of the root layout after the keyboard and one
                // padding. For example, a root 800 high, a 300-high keyboard and a padding of 15
                // give 485. Start alignment keeps the container at that height instead of
                // expanding into spare space as FillAndExpand does.
                _editorView.HeightRequest = RootRelativeLayout.Height - rectangle.Height - Constants.HorizontalPadding;
                _editorView.VerticalOptions = LayoutOptions.Start;

                // Scrolling is queued to the main thread and not animated. It moves the
                // container's top edge to the top of the scroll view, so the reduced editor area
                // lies above the keyboard.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _scrollView.ScrollToAsync(0, _editorView.Bounds.Top, false);
                });
            }
            else
            {
                // Covers every other case: the keyboard hiding, or the keyboard shown while the
                // subject editor has focus. It clears the fixed height (-1 means no request in
                // Xamarin.Forms) and lets the container fill the rest of the page again.
                _editorView.HeightRequest = -1;
                _editorView.VerticalOptions = LayoutOptions.FillAndExpand;
            }
        }

        #region IRestorablePage implementation

        /// <summary>
        /// Reads the current view-model values. Recipients are left out, so after a restore they
        /// come only from the view model.
        /// </summary>
        public PageState SaveState()
        {
            return new PageState
            {
                IsHighImportance = ViewModel.IsHighImportance,
                Subject = ViewModel.Subject,
                Message = ViewModel.Message
            };
        }

        /// <summary>
        /// Writes the saved values straight back to the view model, and the bound editors and
        /// switch update from it.
        /// </summary>
        public void RestoreState(PageState state)
        {
            ViewModel.IsHighImportance = state.IsHighImportance;
            ViewModel.Subject = state.Subject;
            ViewModel.Message = state.Message;
        }

        #endregion

        #region Base methods

        protected override void Initialize()
        {
            base.Initialize();

            _sendToLabel = new ExtendedLabel
            {
                Margin = new Thickness(0, 10, 0, 0),
                Text = Labels.SendTo
            };
            // One line with tail truncation, so a long recipients list is cut with an ellipsis
            // rather than growing the row.
            _recipientsLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxRowsCount = 1
            };
            _highImportanceLabel = new ExtendedLabel
            {
                Text = Labels.HighImportance,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Grows with its text and is capped at 75 characters. The message editor below allows
            // 1000 and has its height controlled through _editorView.
            _subjectEditor = new ExtendedEditor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                MaxLength = 75,
                Placeholder = Labels.Subject,
                CornerRadius = 0,
                BorderWidth = 0
            };
            _messageEditor = new ExtendedEditor
            {
                MaxLength = 1000,
                Placeholder = Labels.MessagePlaceholder,
                CornerRadius = 0,
                BorderWidth = 0
            };
            _arrowImage = new Image
            {
                Source = ImageSource.FromFile("forward_arrow"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = ImageSize,
                WidthRequest = ImageSize
            };
            _recipientsRecognizer = new TapGestureRecognizer();
            _highImportanceSwitch = new ExtendedSwitch
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            _sendButton = new ExtendedButton
            {
                VerticalOptions = LayoutOptions.End,
                Text = Labels.Send,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets
            };
            // Separate wrapper around the message editor, so the keyboard handler can change its
            // height and scroll to its Bounds.
            _editorView = new ContentView
            {
                Content = _messageEditor,
                BackgroundColor = Color.White,
                Padding = Constants.HorizontalPadding,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The inner stack is light gray, with spacing equal to the separator height. The gaps
            // between the white rows therefore show as thin gray dividers.
            _scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                    Padding = 0,
                    Spacing = Common.UI.CustomControls.SeparatorView.DefaultHeight,
                    Children =
                    {
                        new StackLayout
                        {
                            // Recipients row: the tap recognizer sits on the whole row, so tapping
                            // the labels or the arrow runs SelectRecipientsCommand.
                            Orientation = StackOrientation.Horizontal,
                            HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
                            Padding = new Thickness(Constants.HorizontalPadding, 0),
                            BackgroundColor = Color.White,
                            Children =
                            {
                                new StackLayout
                                {
                                    // Takes the row's spare width, which pushes the arrow to the
                                    // right end.
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children =
                                    {
                                        _sendToLabel,
                                        _recipientsLabel
                                    }
                                },
                                _arrowImage
                            },
                            GestureRecognizers =
                            {
                                _recipientsRecognizer
                            }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(Constants.HorizontalPadding, 0),
                            HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
                            BackgroundColor = Color.White,
                            Children =
                            {
                                _highImportanceLabel,
                                _highImportanceSwitch
                            }
                        },
                        new ContentView
                        {
                            Margin = new Thickness()
                            {
                                Top = DeviceExtensions.OnDevice(30, 45)
                            },
                            Content = _subjectEditor,
                            BackgroundColor = Color.White,
                            Padding = Constants.HorizontalPadding,
                            MinimumHeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight
                        },
                        _editorView
                    }
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    _scrollView,
                    _sendButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _sendToLabel.SetStyle(
                NewMessageStyles.SendToLabelStyle);
            _recipientsLabel.SetStyle(
                NewMessageStyles.TextLabelStyle);
            _highImportanceLabel.SetStyle(
                NewMessageStyles.TextLabelStyle);
            _subjectEditor.SetStyle(
                NewMessageStyles.TextLabelStyle);
            _messageEditor.SetStyle(
                NewMessageStyles.TextLabelStyle);
            _highImportanceSwitch.OnTintColor = AppColors.MainOrange;
            _sendButton.SetStyle(
                Buttons.ButtonMain);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _recipientsLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Recipients));
            _highImportanceSwitch.SetBinding(Switch.IsToggledProperty, nameof(ViewModel.IsHighImportance));
            _subjectEditor.SetBinding(Editor.TextProperty, nameof(ViewModel.Subject));
            _messageEditor.SetBinding(Editor.TextProperty, nameof(ViewModel.Message));
            _recipientsRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.SelectRecipientsCommand));
            _sendButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SendCommand));
            // IsEnabled and opacity both follow IsSendButtonEnabled, so the button dims exactly
            // when it is disabled.
            _sendButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSendButtonEnabled));
            _sendButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSendButtonEnabled),
                converter: new DisableOpacityConverter());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs each time the page appears, not only on first display, so the view model
            // repopulates on every return to this page.
            ViewModel.PopulateData();
        }
        #endregion
    }
}
