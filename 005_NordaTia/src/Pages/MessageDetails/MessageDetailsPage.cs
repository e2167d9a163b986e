/*
 * Shows one message thread: a header, a pull-to-refresh list of message bubbles, a floating
 * down-arrow and a reply bar with an editor and a send button, all positioned inside a
 * RelativeLayout by bounds constraints. Initialize creates the controls, BuildLayout places them,
 * and AddBindings/RemoveBindings wire and unwire them to the view model. The bound Messages
 * property feeds UpdateMessages, which reuses views per message id and appends only new ones. A
 * second editor bound to the same reply text is measured to resize the reply bar. Keyboard events
 * shrink or restore the content layout and re-scroll to hold the visible position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordaTia.ViewModels.MessageDetails;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using NordaTia.CustomControls;
using NordaTia.Models.Message;
using AppResources = NordaTia.Resources.AppResources;
using CommonAppResources = Common.Resources.AppResources;
using Convert = System.Convert;
using Device = Xamarin.Forms.Device;
using Rectangle = Xamarin.Forms.Rectangle;
using Label = NordaTia.Resources.Multilingual.Labels;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.Helpers;
using Common.Infrastructure.PageRestore.Interfaces;
using Image = Xamarin.Forms.Image;
using NordaTia.Views.MessageDetails;
using Common.UI.Pages;
using Common.UI.Extensions;


namespace NordaTia.Pages.MessageDetails
{
    public class MessageDetailsPage : BaseNavigationPage<MessageDetailsViewModel>, IRestorablePage<MessageDetailsPage.PageState>
    {
        /// <summary>
        /// Caps reply bar growth: OnFakeEditorSizeChanged stops growing the editor at this many
        /// lines plus platform padding.
        /// </summary>
        private const int MaxEditorLines = 4;
        
        /// <summary>
        /// Each size here is picked per device by DeviceExtensions.OnDevice from two values.
        /// </summary>
        private static readonly double ArchiveImageSize = DeviceExtensions.OnDevice(30, 45);
        private static readonly int DownArrowRadius = DeviceExtensions.OnDevice(16, 24);
        private static readonly int DownArrowPadding = DeviceExtensions.OnDevice(20, 30);
        private static readonly int SendMessageButtonWidth = DeviceExtensions.OnDevice(60, 90);
        private static readonly int SendMessageButtonHeight = DeviceExtensions.OnDevice(40, 60);

        /// <summary>
        /// Set by OnKeyboardShowHideInRectangle; while true, SafeAreaBottomHeight drops to zero.
        /// </summary>
        private bool _isKeyboardVisible;
        /// <summary>
        /// Baseline recorded in OnSizeAllocated and read by OnScrollViewSizeChanged to measure how
        /// far the viewport changed. The handler itself never updates it.
        /// </summary>
        private double _previousScrollViewHeight;

        private ExtendedEditor _messageEditor;
        /// <summary>
        /// Mirror of _messageEditor, bound to the same ReplyMessage text, whose auto-sized height
        /// drives the reply bar. Its width matches the real editor's text area: parent width minus
        /// (2 × padding + send width), the same as the star column (width − send width) minus the
        /// editor's padding on both sides.
        /// </summary>
        private ExtendedEditor _fakeEditor;
        private HeaderView _headerView;
        private Image _archiveImage;
        private Image _downArrowImage;
        private StackLayout _messageListLayout;
        private RefreshLayout _refreshLayoyut;
        private Grid _replyMessageGrid;
        
        private TapGestureRecognizer _sendRecognizer;

        private ContentView _sendContentView;
        private Frame _downArrowFrame;
        private RelativeLayout _contentLayout;

        /// <summary>
        /// Bottom inset reserved under the reply bar. Both rectangle helpers and the safe-area
        /// spacer read it, so a keyboard change alters all three.
        /// </summary>
        private double SafeAreaBottomHeight
        {
            get
            {
                if (_isKeyboardVisible)
                {
                    return 0;
                }

                return this.SafeArea.Bottom;
            }
        }

        /// <summary>
        /// Bound to the view model's Messages in AddBindings. Every assignment reaches
        /// OnPropertyChanged, which rebuilds the list through UpdateMessages.
        /// </summary>
        public static readonly BindableProperty MessagesProperty = BindingHelper.Create<MessageDetailsPage, IEnumerable<MessageDetailsModel>>(
            nameof(Messages));

        public IEnumerable<MessageDetailsModel> Messages
        {
            get => (IEnumerable<MessageDetailsModel>)GetValue(MessagesProperty);
            set => SetValue(MessagesProperty, value);
        }

        /// <summary>
        /// One view per message id. UpdateMessages uses it to update existing bubbles in place and
        /// to detect new messages by comparing counts with Messages.
        /// </summary>
        private readonly Dictionary<long, MessageItemView> _messageViews = new Dictionary<long, MessageItemView>();
        private readonly TapGestureRecognizer _archiveGestureRecognizer = new TapGestureRecognizer();

        public MessageDetailsPage() : base(adjustNothing: true)
        {
        }

        /// <summary>
        /// Thread id and origin are set on the view model here, before OnAppearing calls
        /// PopulateData.
        /// </summary>
        public MessageDetailsPage(long messageThreadId, bool isFromInbox)
            : base(adjustNothing: true)
        {
            ViewModel.MessageThreadId = messageThreadId;
            ViewModel.IsFromInbox = isFromInbox;
        }

        /// <summary>
        /// On show, content height becomes the root height minus the keyboard height, and ScrollY
        /// grows by the same amount so the bottom stays in view. For example, root 800 and keyboard
        /// 300 give content 500, and ScrollY 1000 becomes 1300. The scroll is posted to the main
        /// thread so it runs after ForceLayout applies the new bounds.
        /// </summary>
        public override void OnKeyboardShowHideInRectangle(bool isShow, Rectangle rectangle)
        {
            base.OnKeyboardShowHideInRectangle(isShow, rectangle);

            _isKeyboardVisible = isShow;

            if (isShow)
            {
                var newContentHeight = RootRelativeLayout.Height - rectangle.Height;
                var scrollPosition = _refreshLayoyut.ScrollView.ScrollY + _contentLayout.Height - newContentHeight;

                RelativeLayout.SetBoundsConstraint(_contentLayout, BoundsConstraint.FromExpression(() => new Rectangle(0, 0, RootRelativeLayout.Width, newContentHeight), null));
                RootRelativeLayout.ForceLayout();
                        
                Device.BeginInvokeOnMainThread(() =>
                {
                    _refreshLayoyut.ScrollView.ScrollToAsync(0, scrollPosition, false);
                });
            }
            else if (!isShow && RootRelativeLayout.Height != _contentLayout.Height)
            {
                // Restores the full-height constraint and scrolls back by the height regained,
                // clamped at zero. With root 800 and content 500, ScrollY 1300 becomes 1000, while
                // ScrollY 100 becomes 0.
                var scrollPosition =
                    Math.Max(_refreshLayoyut.ScrollView.ScrollY - (RootRelativeLayout.Height - _contentLayout.Height), 0);

                RelativeLayout.SetBoundsConstraint(
                    _contentLayout,
                    BoundsConstraint.FromExpression(
                        () => new Rectangle(0, 0, RootRelativeLayout.Width, RootRelativeLayout.Height), null));

                RootRelativeLayout.ForceLayout();

                Device.BeginInvokeOnMainThread(() => { _refreshLayoyut.ScrollView.ScrollToAsync(0, scrollPosition, false); });
            }
        }

        /// <summary>
        /// Captures the thread, its origin, whether replying is enabled and the draft text.
        /// RestoreState writes the same four values back.
        /// </summary>
        public PageState SaveState()
        {
            return new PageState
            {
                MessageThreadId = ViewModel.MessageThreadId,
                IsFromInbox = ViewModel.IsFromInbox,
                IsReplyMessageEnabled = ViewModel.IsReplyMessageEnabled,
                ReplyMessage = ViewModel.ReplyMessage
            };
        }

        public void RestoreState(PageState state)
        {
            ViewModel.MessageThreadId = state.MessageThreadId;
            ViewModel.IsFromInbox = state.IsFromInbox;
            ViewModel.IsReplyMessageEnabled = state.IsReplyMessageEnabled;
            ViewModel.ReplyMessage = state.ReplyMessage;
        }

        /// <summary>
        /// Only builds the controls. Placement happens in BuildLayout and data wiring in
        /// AddBindings.
        /// </summary>
        protected override void Initialize()
        {
            _headerView = new HeaderView();
            Subviews.Add(_headerView);

            base.Initialize();

            _messageListLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(CommonAppResources.Constants.HorizontalPadding, 0)
            };

            _fakeEditor = new ExtendedEditor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                Margin = new Thickness
                {
                    Left = CommonAppResources.Constants.HorizontalPadding * 2 + SendMessageButtonWidth
                },
            };

            // Starts at send-button height so an empty reply bar is one button tall;
            // OnFakeEditorSizeChanged later overrides HeightRequest.
            _messageEditor = new ExtendedEditor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                Margin = new Thickness(CommonAppResources.Constants.HorizontalPadding, 0),
                Placeholder = Label.MessagePlaceholder,
                MaxLength = 1000,
                HeightRequest = SendMessageButtonHeight,
            };

            _archiveImage = new Image
            {
                WidthRequest = ArchiveImageSize,
                HeightRequest = ArchiveImageSize,
                Source = ImageSource.FromFile("archive"),
                GestureRecognizers =
                {
                    _archiveGestureRecognizer
                }
            };

            _downArrowImage = new Image
            {
                Source = ImageSource.FromFile("down_arrow"),
            };

            // Integer division sets the padding: radius 16 gives 32/3 = 10 and radius 24 gives
            // 48/3 = 16. The frame starts hidden until UpdateArrowVisibility shows it.
            _downArrowFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = DownArrowRadius,
                Padding = (double)(DownArrowRadius * 2 / 3),
                BackgroundColor = AppResources.Colors.Background.LightGray,
                BorderColor = AppResources.Colors.Background.LightGray,
                Content = _downArrowImage,
                IsVisible = false,
            };

            _refreshLayoyut = new RefreshLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = _messageListLayout
            };

            _sendRecognizer = new TapGestureRecognizer();
            
            _sendContentView = new ContentView
            {
                Padding = DeviceExtensions.OnDevice(8, 12),
                BackgroundColor = AppResources.Colors.AppColors.MainOrange,
                Content = new Image
                {
                    Source = ImageSource.FromFile("send")
                },
                IsVisible = false,
                GestureRecognizers =
                {
                    _sendRecognizer
                }
            };

            // Row 0 holds the separator, and row 2 is sized so that at minimum height it fills the
            // button height. The star row therefore takes all growth from the editor, which keeps
            // the send button in the bottom row.
            _replyMessageGrid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(SendMessageButtonWidth) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(SeparatorView.DefaultSize) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(SendMessageButtonHeight - SeparatorView.DefaultSize) },
                },
                IsVisible = false,
            };

            _contentLayout = new RelativeLayout
            {
                BackgroundColor = Color.White,
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            
            NavigationBar.AddItems(null, null, _archiveImage);

            // Separator spans both columns in row 0, the editor spans rows 1–2 of column 0, and
            // the send button sits in column 1, row 2.
            _replyMessageGrid.Children.Add(
                new SeparatorView(SeparatorView.Orientation.Horizontal),
                0,
                2,
                0,
                1);
            
            _replyMessageGrid.Children.Add(_messageEditor, 0, 1, 1 , 3);
            _replyMessageGrid.Children.Add(_sendContentView, 1, 2);
            
            // Added to the root layout rather than _contentLayout, so its size changes do not feed
            // the content constraints directly.
            RootRelativeLayout.Children.Add(_fakeEditor, null, null,
                Constraint.RelativeToParent(p => p.Width));

            _contentLayout.Children.Add(_headerView, null, null,
                Constraint.RelativeToParent(p => p.Width));

            // Initial bounds assume a one-button-high reply bar; OnFakeEditorSizeChanged replaces
            // this constraint with the measured height.
            _contentLayout.Children.Add(_refreshLayoyut,
                () => GetRectangleForRefreshLayoyut(SendMessageButtonHeight));

            // Pins the arrow near the list's bottom-right corner. With radius 16 and padding 20, x
            // = width − 52 and y = list bottom − 10 − 32. DownArrowPadding / 2 is integer
            // division.
            _contentLayout.Children.Add(_downArrowFrame,
                Constraint.RelativeToParent(p => p.Width - DownArrowPadding - DownArrowRadius * 2),
                Constraint.RelativeToView(_refreshLayoyut,
                    (p, s) => s.Bounds.Bottom - DownArrowPadding / 2 - DownArrowRadius * 2),
                Constraint.Constant(DownArrowRadius * 2),
                Constraint.Constant(DownArrowRadius * 2));

            _contentLayout.Children.Add(_replyMessageGrid, () => GetRectangleForReplyMessageGrid(SendMessageButtonHeight));

            // Fills the bottom inset below the reply grid with an empty view whose height follows
            // SafeAreaBottomHeight.
            if (SafeArea.IsSafeAreaApplicable())
            {
                _contentLayout.Children.Add(
                    new ContentView(),
                    null,
                    Constraint.RelativeToView(_replyMessageGrid, (p, s) => s.Bounds.Bottom),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.RelativeToParent(p => SafeAreaBottomHeight));
            }
            
            Content = _contentLayout;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _messageEditor.SetStyle(AppResources.Styles.MessageDetails.MessageLabelStyle);
            _fakeEditor.SetStyle(AppResources.Styles.MessageDetails.MessageLabelStyle);
        }

        /// <summary>
        /// Both editors bind to ReplyMessage, so typing in the real editor also changes the
        /// mirror's text and triggers OnFakeEditorSizeChanged.
        /// </summary>
        protected override void AddBindings()
        {
            base.AddBindings();

            _archiveGestureRecognizer.SetBinding(
                TapGestureRecognizer.CommandProperty,
                nameof(ViewModel.ArchiveMessageCommand));
            _refreshLayoyut.SetBinding(
                Xamarin.Forms.RefreshView.CommandProperty,
                nameof(ViewModel.RefreshCommand));
            _refreshLayoyut.SetBinding(
                Xamarin.Forms.RefreshView.IsRefreshingProperty,
                nameof(ViewModel.IsRefreshing));
            _messageEditor.SetBinding(
                Editor.TextProperty,
                nameof(ViewModel.ReplyMessage));
            _fakeEditor.SetBinding(
                Editor.TextProperty,
                nameof(ViewModel.ReplyMessage));
            _replyMessageGrid.SetBinding(
                IsVisibleProperty,
                nameof(ViewModel.IsReplyMessageEnabled));
            _sendContentView.SetBinding(
                IsVisibleProperty,
                nameof(ViewModel.IsSendButtonVisible));
            _sendRecognizer.SetBinding(
                TapGestureRecognizer.CommandProperty,
                nameof(ViewModel.SendCommand));
            _fakeEditor.SizeChanged += OnFakeEditorSizeChanged;


            _refreshLayoyut.ScrollView.Scrolled += OnScrolled;
            // The viewport-resize handler is attached only on Android; RemoveBindings detaches it
            // under the same check.
            if (Device.RuntimePlatform == Device.Android)
            {
                _refreshLayoyut.ScrollView.SizeChanged += OnScrollViewSizeChanged;
            }

            this.SetBinding(MessagesProperty, nameof(Messages));
        }

        /// <summary>
        /// Records the scroll view height after each page allocation as the baseline for
        /// OnScrollViewSizeChanged.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            _previousScrollViewHeight = _refreshLayoyut.ScrollView.Height;
        }

        /// <summary>
        /// Undoes AddBindings in reverse order and calls base last, mirroring AddBindings calling
        /// base first.
        /// </summary>
        protected override void RemoveBindings()
        {
            RemoveBinding(MessagesProperty);
            
            if (Device.RuntimePlatform == Device.Android)
            {
                _refreshLayoyut.ScrollView.SizeChanged -= OnScrollViewSizeChanged;
            }
            _refreshLayoyut.ScrollView.Scrolled -= OnScrolled;
            _fakeEditor.SizeChanged -= OnFakeEditorSizeChanged;
            _sendRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _sendContentView.RemoveBinding(IsVisibleProperty);
            _replyMessageGrid.RemoveBinding(IsVisibleProperty);
            _fakeEditor.RemoveBinding(Editor.TextProperty);
            _messageEditor.RemoveBinding(Editor.TextProperty);
            _refreshLayoyut.RemoveBinding(Xamarin.Forms.RefreshView.IsRefreshingProperty);
            _refreshLayoyut.RemoveBinding(Xamarin.Forms.RefreshView.CommandProperty);
            _archiveGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);

            base.RemoveBindings();
        }

        protected override void SetContext()
        {
            base.SetContext();
            // Runs after base.SetContext so the page's view model exists before it receives the
            // header's view model.
            ViewModel.HeaderViewModel = _headerView.ViewModel;
        }

        /// <summary>
        /// The Android soft-input mode is Resize while this page is visible and reverts to Pan in
        /// OnDisappearing. Sync starts before the data is populated.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            ViewModel.StartSync();
            ViewModel.PopulateData();
        }

        protected override void OnDisappearing()
        {
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
            ViewModel.StopSync();
            base.OnDisappearing();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == MessagesProperty.PropertyName)
            {
                UpdateMessages();
            }
        }

        /// <summary>
        /// Places the list below the header and above the reply bar and inset. For example, content
        /// 800, header 60, reply 40 and inset 34 give y 60 and height 666.
        /// </summary>
        private Rectangle GetRectangleForRefreshLayoyut(double replyMessageGridHeight)
        {
            return new Rectangle(
                0,
                _headerView.Height,
                _contentLayout.Width,
                _contentLayout.Height
                - _headerView.Height
                - replyMessageGridHeight
                - SafeAreaBottomHeight);
        }

        /// <summary>
        /// Bottom-anchors the reply bar above the inset. With content 800, reply 40 and inset 34, y
        /// is 726.
        /// </summary>
        private Rectangle GetRectangleForReplyMessageGrid(double replyMessageGridHeight)
        {
            return new Rectangle(
                0,
                _contentLayout.Height - replyMessageGridHeight - SafeAreaBottomHeight,
                _contentLayout.Width,
                replyMessageGridHeight);
        }

        /// <summary>
        /// Walks Messages in order, updating or creating bubbles and inserting a date label
        /// whenever a new bubble's date is later than the last one seen. Afterwards it picks a
        /// single scroll action. lastDate starts at DateTime's default, so the first new bubble
        /// always gets a label. For example, Mon, Mon, Tue yields labels before the first Mon and
        /// before Tue.
        /// </summary>
        private void UpdateMessages()
        {
            var lastDate = default(DateTime);
            if (Messages?.Any() == true)
            {
                View firstView = null;
                View lastView = null;
                // Count comparison only; it says nothing about which messages are new.
                var hasAddedNewMessage = Messages.Count() > _messageViews.Count;
                // Auto-follow applies only when views already existed (not the first fill) and the
                // arrow is hidden, meaning the list was scrolled to its end.
                var shouldScrollToLastMessage = hasAddedNewMessage
                                                && _messageViews.Count > 0
                                                && !_downArrowFrame.IsVisible;

                Messages.ForEach(message =>
                {
                    // Messages without text get no view and no dictionary entry.
                    if (message.MessageText != null)
                    {
                        if (_messageViews.TryGetValue(message.Id, out var messageView))
                        {
                            // The read mark is shown only on the current user's own messages.
                            var isRead = message.IsRead && message.IsSentByCurrentUser;
                            if (messageView.ViewModel.IsRead != isRead)
                            {
                                messageView.ViewModel.IsRead = isRead;
                                // When the last message's read state changes, its view is moved to
                                // the end of the layout below and auto-scroll is forced.
                                if (ReferenceEquals(message, Messages.Last()))
                                {
                                    lastView = messageView;
                                }
                            }

                            lastDate = message.SendDateTime.Date;
                        }
                        else
                        {
                            messageView = new MessageItemView(message.IsSentByCurrentUser)
                            {
                                ViewModel = new MessageItemViewModel
                                {
                                    Name = message.SenderName,
                                    Time = message.SendDateTime.ToString("t"),
                                    Message = message.MessageText,
                                    IsRead = message.IsRead && message.IsSentByCurrentUser,
                                }
                            };
                            messageView.AddBindings();
                        
                            if (lastDate < message.SendDateTime.Date)
                            {
                                var label = new ExtendedLabel
                                {
                                    Margin = new Thickness(0, 10),
                                    Text = message.SendDateTime.ToString("d"),
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                };

                                label.SetStyle(AppResources.Styles.MessageDetails.InfoLabelStyle);
                                _messageListLayout.Children.Add(label);
                                lastDate = message.SendDateTime.Date;
                            }
                        }

                        // Remembers the first unread message from someone else as a scroll target.
                        if (firstView == null && !message.IsSentByCurrentUser && !message.IsRead)
                        {
                            firstView = messageView;
                        }

                        // Only views not yet in the dictionary are appended. Existing views stay
                        // where they are in the layout.
                        if (!_messageViews.ContainsKey(message.Id))
                        {
                            _messageListLayout.Children.Add(messageView);
                        }
                        _messageViews[message.Id] = messageView;
                    }
                });

                if (lastView != null)
                {
                    _messageListLayout.Children.Remove(lastView);
                    _messageListLayout.Children.Add(lastView);
                    shouldScrollToLastMessage = true;
                }

                // Grouping is A || ((B || C) && D && E). The list scrolls to its end when
                // auto-follow applies, or when new messages arrived and either nothing is unread
                // from others or the last message is the user's own. Otherwise it scrolls to the
                // first unread message, and if neither applies the arrow is refreshed directly.
                if (shouldScrollToLastMessage ||
                    (firstView == null || Messages.Last().IsSentByCurrentUser) && _messageListLayout.Children.Any()
                    && hasAddedNewMessage)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                        await _refreshLayoyut.ScrollView
                            .ScrollToAsync(_messageListLayout.Children.Last(), ScrollToPosition.End, false)
                            .ConfigureAwait(false));
                }
                else if (firstView != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                        await _refreshLayoyut.ScrollView
                            .ScrollToAsync(firstView, ScrollToPosition.MakeVisible, false)
                            .ConfigureAwait(false));
                }
                else
                {
                    UpdateArrowVisibility();
                }
            }
        }

        /// <summary>
        /// Android only. When the viewport shrinks, ScrollY grows by the shrink so content stays
        /// anchored at the bottom, minus any empty space left under a list shorter than the
        /// viewport. For example, previous 700, new 400, ScrollY 500 and list 2000 give an offset
        /// of 0 and a position of 800.
        /// </summary>
        private void OnScrollViewSizeChanged(object sender, EventArgs e)
        {
            var bottomOffset = _refreshLayoyut.ScrollView.Height > _previousScrollViewHeight
                ? 0
                : Math.Max(0, _refreshLayoyut.ScrollView.Height - _messageListLayout.Height);

            var scrollPosition = Math.Max(0, _refreshLayoyut.ScrollView.ScrollY - _refreshLayoyut.ScrollView.Height
                                                                               + _previousScrollViewHeight - bottomOffset);
            
            Device.BeginInvokeOnMainThread(() =>
            {
                _refreshLayoyut.ScrollView.ScrollToAsync(0, scrollPosition, false);
            });
        }

        /// <summary>
        /// The editor height is clamped between the send-button height and MaxEditorLines lines
        /// plus per-platform padding. With LineHeight 20 and padding 16.5, the maximum is 96.5: a
        /// mirror height of 150 becomes 96.5, and 30 becomes 40 on a 40-high button.
        /// </summary>
        private void OnFakeEditorSizeChanged(object sender, EventArgs e)
        {
            var padding = DeviceExtensions.OnPlatform(16.5d, 23.5d, 0d);
            var maxHeight = MaxEditorLines * _fakeEditor.LineHeight + padding;
            var height = _fakeEditor.Height > maxHeight
                ? maxHeight
                : Math.Max(_fakeEditor.Height, SendMessageButtonHeight);
            // If the list would overflow after the bar grows, ScrollY shifts by the change in bar
            // height (new height minus current grid height), clamped at zero; otherwise it is 0.
            // This position is applied only on iOS.
            var scrollPosition = _messageListLayout.Bounds.Height + height - _replyMessageGrid.Height >
                                 _refreshLayoyut.ScrollView.Height
                ? Math.Max(0, _refreshLayoyut.ScrollView.ScrollY - _replyMessageGrid.Height + height)
                : 0;

            _messageEditor.HeightRequest = height;

            // The new constraints capture this call's height, so later layouts keep it until the
            // next size change replaces them.
            RelativeLayout.SetBoundsConstraint(_refreshLayoyut,
                BoundsConstraint.FromExpression(() => GetRectangleForRefreshLayoyut(height), null));
            RelativeLayout.SetBoundsConstraint(_replyMessageGrid,
                BoundsConstraint.FromExpression(() => GetRectangleForReplyMessageGrid(height), null));

            _contentLayout.ForceLayout();
            
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _refreshLayoyut.ScrollView.ScrollToAsync(0, scrollPosition, false);
                });
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            UpdateArrowVisibility();
        }

        /// <summary>
        /// Shows the arrow only when the content is taller than the viewport and the viewport's
        /// bottom sits more than 10 units above the content's end. With viewport 600 and content
        /// 1000, ScrollY 380 gives 980 &lt; 990 (shown), while ScrollY 395 gives 995 (hidden).
        /// </summary>
        private void UpdateArrowVisibility()
        {
            if (_refreshLayoyut != null && _downArrowFrame != null)
            {
                _downArrowFrame.IsVisible =
                    _refreshLayoyut.ScrollView.Height < _refreshLayoyut.ScrollView.ContentSize.Height &&
                    _refreshLayoyut.ScrollView.ScrollY + _refreshLayoyut.ScrollView.Height <
                    _refreshLayoyut.ScrollView.ContentSize.Height - 10;
            }
        }
        /// <summary>
        /// Snapshot used by SaveState and RestoreState to recreate the page.
        /// </summary>
        public class PageState
        {
            public long MessageThreadId { get; set; }
            public bool IsFromInbox { get; set; }
            public bool IsReplyMessageEnabled { get; set; }
            public string ReplyMessage { get; set; }

            /// <summary>
            /// Takes the thread id from args[0] through Convert.ToInt64 and marks the thread as
            /// opened from the inbox. The reply fields keep their defaults (false and null).
            /// </summary>
            public static PageState GetPageStateForPushNotification(object[] args)
            {
                return new PageState
                {
                    MessageThreadId = Convert.ToInt64(args[0]),
                    IsFromInbox = true,
                };
            }
        }
    }
}
