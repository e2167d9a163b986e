/*
 * Draws an availability marker: a small rounded Frame filled with one colour and outlined with
 * another, followed by a single-line, tail-truncated name label. Its bindable properties are not
 * bound to the children; instead OnPropertyChanged copies each new value onto the Frame or the
 * label. Setting RoundViewContent switches the Frame between a plain dot and a slightly larger
 * circle that shows the text in its centre.
 */
using Common.UI.CustomControls;
using Xamarin.Forms;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using System.Runtime.CompilerServices;
using Common.UI.Extensions;
using Common.UI.Views;
using LabelStyle = Common.Resources.AppResources.LabelStyle;
using AppResources = NordaTia.Resources.AppResources;

namespace NordaTia.Views.MyTime.AddAvalability
{
    public class AvailabilityTypeView : Common.UI.Views.BaseView
    {
        /// <summary>
        /// Defaults are stored values only and never pass through OnPropertyChanged, so the
        /// children keep their own initial state until a value is actually set.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindingHelper.Create<AvailabilityTypeView, string>(nameof(Name), string.Empty);

        public static readonly BindableProperty RoundColorProperty = BindingHelper.Create<AvailabilityTypeView, Color>(nameof(RoundColor), Color.Transparent);

        public static readonly BindableProperty RoundBorderColorProperty = BindingHelper.Create<AvailabilityTypeView, Color>(nameof(RoundBorderColor), Color.Transparent);

        public static readonly BindableProperty StyleProperty = BindingHelper.Create<ExtendedLabel, LabelStyle>(nameof(Style), new LabelStyle());

        public static readonly BindableProperty RoundViewContentProperty = BindingHelper.Create<AvailabilityTypeView, string>(nameof(RoundViewContent), null);

        protected ExtendedLabel Label;

        protected Frame RoundView;

        /// <summary>
        /// Created once and reused; it is attached to the Frame only while RoundViewContent is
        /// non-empty.
        /// </summary>
        private Label _roundViewContentLabel;

        public override void Initialize()
        {
            base.Initialize();

            Label = new ExtendedLabel
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness
                {
                    Left = DeviceExtensions.OnDevice(8)
                }
            };

            _roundViewContentLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 10,
                TextColor = AppResources.Colors.AppColors.Black
            };

            // Starts as the 16-unit dot whose corner radius, 8, is half its side.
            // UpdateRoundViewContent restores exactly these values when the content is cleared.
            RoundView = new Frame
            {
                Margin = new Thickness(1.5, 0),
                Padding = 0,
                HasShadow = false,
                TranslationY = DeviceExtensions.DeviceValue(1),
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(16),
                WidthRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(16),
                CornerRadius = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(8),
            };

            // Zero spacing; the gap between the marker and the name comes from the label's left
            // margin.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    RoundView,
                    Label
                },
                Spacing = 0
            };
        }

        #region Propertys
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public Color RoundColor
        {
            get { return (Color)GetValue(RoundColorProperty); }
            set { SetValue(RoundColorProperty, value); }
        }

        public Color RoundBorderColor
        {
            get { return (Color)GetValue(RoundBorderColorProperty); }
            set { SetValue(RoundBorderColorProperty, value); }
        }

        /// <summary>
        /// Settable from outside, but the getter is private and read only by OnPropertyChanged to
        /// restyle the label.
        /// </summary>
        public LabelStyle Style
        {
            private get { return (LabelStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        public string RoundViewContent
        {
            get { return (string)GetValue(RoundViewContentProperty); }
            set { SetValue(RoundViewContentProperty, value); }
        }
        #endregion
        /// <summary>
        /// Requires Initialize to have run first, since each branch dereferences Label, RoundView
        /// or the content label that Initialize creates. Names are compared against the bindable
        /// properties' names, which come from nameof, so a renamed property keeps matching.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == StyleProperty.PropertyName)
            {
                Label.SetStyle(Style);
            }

            if (propertyName == NameProperty.PropertyName)
            {
                Label.Text = Name;
            }

            if (propertyName == RoundColorProperty.PropertyName)
            {
                RoundView.BackgroundColor = RoundColor;
            }

            if(propertyName == RoundBorderColorProperty.PropertyName)
            {
                RoundView.BorderColor = RoundBorderColor;
            }

            if(propertyName == RoundViewContentProperty.PropertyName)
            {
                UpdateRoundViewContent();
            }
        }

        /// <summary>
        /// Example: "3" grows the Frame to 19 with radius 9, removes the 1.5 side margin and shows
        /// "3" in the reused label. Setting null or an empty string afterwards shrinks it back to
        /// the 16 dot with radius 8 and margin 1.5, and detaches the label. The detached label
        /// keeps its last text.
        /// </summary>
        private void UpdateRoundViewContent()
        {
            var value = RoundViewContent;

            if(string.IsNullOrEmpty(value))
            {
                RoundView.WidthRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(16);
                RoundView.HeightRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(16);
                RoundView.CornerRadius = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(8);
                RoundView.Margin = new Thickness(1.5, 0);
                RoundView.Content = null;
            }
            else
            {
                RoundView.WidthRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(19);
                RoundView.HeightRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(19);
                RoundView.CornerRadius = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(9);
                RoundView.Margin = 0;
                _roundViewContentLabel.Text = value;
                RoundView.Content = _roundViewContentLabel;
            }
            
        }
    }
}
