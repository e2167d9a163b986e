using System;
using Common.Analytics;
using Common.Resources;
using Common.UI.Converters;
using Common.Helpers;
using Common.UI.CustomControls;
using Common.UI.Enums;
using Common.UI.Extensions;
using Common.UI.Views;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Resources;
using Multilingual = NordaTia.Resources.Multilingual;
using Xamarin.Forms;
using AppResources = Common.Resources.AppResources;

namespace NordaTia.Views.MessageCenter
{
    public class HeaderView : BaseView
    {
        public static readonly BindableProperty IsInboxSelectedProperty = BindingHelper.Create<HeaderView, bool>(
            nameof(IsInboxSelected), true);
        private static readonly float CornersRadius = DeviceExtensions.DeviceValue(4);
        private static readonly float BorderWidth = DeviceExtensions.DeviceValue(1);

        public bool IsInboxSelected
        {
            get => (bool)GetValue(IsInboxSelectedProperty);
            set => SetValue(IsInboxSelectedProperty, value);
        }

        public static readonly BindableProperty UnreadMessageCountProperty = BindingHelper.Create<HeaderView, long>(
            nameof(UnreadMessageCount), default(long));

        public long UnreadMessageCount
        {
            get => (long)GetValue(UnreadMessageCountProperty);
            set => SetValue(UnreadMessageCountProperty, value);
        }

        private Layout _inboxLayout;
        private ExtendedLabel _inboxLabel;
        private ExtendedLabel _inboxItemCountLabel;
        private TapGestureRecognizer _inboxItemTap;

        private Layout _sentLayout;
        private ExtendedLabel _sentLabel;
        private TapGestureRecognizer _sentItemTap;

        public override void Initialize()
        {
            base.Initialize();

            _inboxItemTap = new TapGestureRecognizer();
            _inboxLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = Multilingual.Labels.Inbox
            };

            _sentItemTap = new TapGestureRecognizer();
            _sentLabel = new ExtendedLabel
            {
                BackgroundColor = Color.Green,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Multilingual.Labels.Sent
            };

            _sentLayout = new ExtendedFrame
            {
                Padding = new Thickness
                {
                    Right = CornersRadius
                },
                CustomCorners = (ViewCorner.TopRight | ViewCorner.BottomRight, CornersRadius),
                GestureRecognizers = { _sentItemTap },
                Content = _sentLabel
            };

            _inboxItemCountLabel = new ExtendedLabel
            {
                Margin = new Thickness { Top = 2},
                VerticalTextAlignment = TextAlignment.Start,
                WidthRequest = DeviceExtensions.DeviceValue(22)
            };

            _inboxLayout = new ExtendedFrame
            {
                Padding = new Thickness
                {
                    Right = CornersRadius
                },
                CustomCorners = (ViewCorner.TopLeft | ViewCorner.BottomLeft, CornersRadius),
                GestureRecognizers = {_inboxItemTap},
                Content = new Grid
                {
                    ColumnSpacing = 2,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = GridLength.Star},
                        new ColumnDefinition {Width = GridLength.Auto},
                        new ColumnDefinition {Width = GridLength.Star}
                    },
                    Children =
                    {
                        {_inboxLabel, 1, 0},
                        {_inboxItemCountLabel, 2, 0}
                    }
                }
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            HeightRequest = AppResources.Constants.NavigationBarHeight;

            var headerView = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                },
                Children =
                {
                    {_inboxLayout, 0, 0},
                    {_sentLayout, 1, 0}
                }
            };

            Content = new ContentView
            {
                BackgroundColor = AppResources.Colors.GradientStartBackground,
                Padding = new Thickness
                {
                    Top = DeviceExtensions.OnDevice(8, 12),
                    Bottom = DeviceExtensions.OnDevice(8, 12)
                },
                Content = new ExtendedFrame
                {
                    BackgroundColor = AppResources.Colors.AppMainColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,

                    Padding = BorderWidth,
                    CornerRadius = CornersRadius,
                    Content = headerView
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _inboxLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.SwitchItemLabelStyle);
            _inboxItemCountLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.CountLabelStyle);
            _sentLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.SwitchItemLabelStyle);

            UpdateColors();
        }

        public override void AddBindings()
        {
            base.AddBindings();
            _inboxItemTap.Tapped += ItemTapped;
            _sentItemTap.Tapped += ItemTapped;
        }

        public override void RemoveBindings()
        {
            _sentItemTap.Tapped -= ItemTapped;
            _inboxItemTap.Tapped -= ItemTapped;
            base.RemoveBindings();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsInboxSelectedProperty.PropertyName)
            {
                UpdateColors();
            }
            else if (propertyName == UnreadMessageCountProperty.PropertyName)
            {
                _inboxItemCountLabel.Text = UnreadMessageCount > 0
                    ? UnreadMessageCount < 100
                        ? $"{UnreadMessageCount}"
                        : "99+"
                    : string.Empty;
            }
        }

        private void ItemTapped(object sender, EventArgs e)
        {
            IsInboxSelected = sender == _inboxLayout;
            AnalyticsService.Instance.TrackEvent(new ButtonPressedEvent(IsInboxSelected ? "Inbox" : "Sent"));
        }

        private void UpdateColors()
        {
            _inboxLayout.BackgroundColor = IsInboxSelected
                ? AppResources.Colors.AppMainColor
                : AppResources.Colors.GradientStartBackground;
            _inboxLabel.TextColor = IsInboxSelected ? Color.White : AppResources.Colors.AppMainColor;
            _inboxItemCountLabel.TextColor = _inboxLabel.TextColor;

            _sentLayout.BackgroundColor = IsInboxSelected
                ? AppResources.Colors.GradientStartBackground
                : AppResources.Colors.AppMainColor;
            _sentLabel.TextColor = IsInboxSelected ? AppResources.Colors.AppMainColor : Color.White;
        }
    }
}
