/*
 * A white rounded frame that lists one DualShiftInfoItemView per item of ItemsSource, with an
 * optional footer view below the list. OnPropertyChanged passes each new ItemsSource to the inner
 * templated stack, and Footer replaces the footer container's content. The items and the footer
 * are stacked with zero spacing, so the footer's own top margin sets the gap between them.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Views;
using NordaTia.Resources;
using NordaTia.ViewModels.MyShiftsWorked;
using Xamarin.Forms;

namespace NordaTia.Views.MyShiftsWorked
{
    public class DualShiftInfoView : ExtendedFrame
    {
        public static readonly BindableProperty ItemsSourceProperty = BindingHelper.Create<DualShiftInfoView, IEnumerable<object>>(nameof(ItemsSource), null);

        public IEnumerable<object> ItemsSource
        {
            get => (IEnumerable<object>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Write-only: setting it swaps the view inside the footer container, and null clears it.
        /// </summary>
        public View Footer
        {
            set => _footerLayout.Content = value;
        }

        private readonly TemplatedStackLayout _itemsLayout;
        private readonly ContentView _footerLayout;

        public DualShiftInfoView()
        {
            BackgroundColor = Color.White;
            CornerRadius = (float)AppResources.Constants.FrameCornerRadius;

            // The factory ignores the item and builds a fresh item view each time, so every entry
            // uses the same row view.
            _itemsLayout = new TemplatedStackLayout(item => new DualShiftInfoItemView())
            {
                Spacing = 0
            };

            _footerLayout = new ContentView
            {
                Margin = new Thickness
                {
                    Top = 24.DeviceValue()
                }
            };

            Content = new StackLayout()
            {
                Spacing = 0,
                Children =
                {
                    _itemsLayout,
                    _footerLayout
                }
            };
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only ItemsSource changes are forwarded, including a change to null, which reaches
            // the inner layout unchanged.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                _itemsLayout.ItemsSource = ItemsSource;
            }
        }
    }
}
