/*
 * Draws a row of mutually exclusive segments inside a rounded frame, one segment per
 * SegmentedItemViewModel in ItemsSource. Assigning ItemsSource rebuilds the segments through
 * OnPropertyChanged and FillOptions. Each segment binds its text and two-way selection to its view
 * model, and a tap marks it selected. The control listens to every segment and clears IsSelected
 * on all the others when one becomes selected. The borders are the frame's main colour showing
 * through its padding and the column gaps.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Enums;
using Common.UI.Extensions;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AppResources = Common.Resources.AppResources;

namespace NordaTia.Views.Shared
{
    public class SegmentedControl : ContentView
    {
        /// <summary>
        /// Defaults to an empty list, so a new control has no segments until a list is assigned.
        /// Only assigning a different list rebuilds them; adding to the existing list in place does
        /// not.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindingHelper.Create<SegmentedControl, IList<SegmentedItemViewModel>>(nameof(ItemsSource), new List<SegmentedItemViewModel>());

        private static readonly float CornersRadius = 4f.DeviceValue();
        private static readonly float BorderWidth = 1f.DeviceValue();

        private Grid _optionsGrid;

        /// <summary>
        /// With a width, every segment gets that width and an auto column, and the frame is
        /// centred. Without one, the columns share the width equally and the frame fills.
        /// </summary>
        public SegmentedControl(double? itemWidthRequest = null)
        {
            ItemWidthRequest = itemWidthRequest;
            BackgroundColor = AppResources.Colors.GradientStartBackground;
            BuildLayout();
        }

        private double? ItemWidthRequest { get; }

        public IList<SegmentedItemViewModel> ItemsSource
        {
            get => (IList<SegmentedItemViewModel>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private void BuildLayout()
        {
            // The grid height plus the frame's top and bottom padding of BorderWidth adds up to
            // 30.DeviceValue(). Column gaps of BorderWidth show the frame colour as dividers
            // between segments.
            _optionsGrid = new Grid { HeightRequest = 30.DeviceValue() - 2F * BorderWidth, ColumnSpacing = BorderWidth };

            var rootFrame = new ExtendedFrame
            {
                BackgroundColor = AppResources.Colors.AppMainColor,
                Margin = 8.DeviceValue(),
                Padding = BorderWidth,
                CornerRadius = CornersRadius,
                MinimumWidthRequest = 150.DeviceValue(),
                HorizontalOptions = ItemWidthRequest.HasValue ? LayoutOptions.Center : LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = _optionsGrid
            };

            Content = rootFrame;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                FillOptions();
            }
        }

        private void FillOptions()
        {
            // Unsubscribes from the old segments before clearing them, so no stale handler stays
            // attached.
            _optionsGrid.Children.ForEach(v => v.PropertyChanged -= ItemPropertyChangedHandler);

            _optionsGrid.Children.Clear();
            _optionsGrid.ColumnDefinitions.Clear();

            // A lazy projection over ItemsSource, which must not be null. For three items the
            // positions are 0 Left, 1 Default and 2 Right; a single item gets Left only, so only
            // its left corners are rounded. A WidthRequest of -1 leaves the width unrequested.
            var items = ItemsSource.Select((vm, n) => new ItemView
            {
                BindingContext = vm,
                WidthRequest = ItemWidthRequest ?? (-1),
                AutomationId = $"{this.GetType().Name}_Option_{n}",
                Position = n == 0 ? ItemView.ItemPosition.Left : n == (ItemsSource.Count - 1) ? ItemView.ItemPosition.Right : ItemView.ItemPosition.Default
            });

            // AddHorizontal puts each segment in the next column of row 0. One column definition
            // per child is added afterwards.
            _optionsGrid.Children.AddHorizontal(items);


            _optionsGrid.Children.ForEach(v => v.PropertyChanged += ItemPropertyChangedHandler);

            _optionsGrid.Children.Select(x => new ColumnDefinition { Width = ItemWidthRequest.HasValue ? GridLength.Auto : GridLength.Star })
                .ForEach(cd => _optionsGrid.ColumnDefinitions.Add(cd));
        }

        /// <summary>
        /// Keeps one selection: when a segment turns selected, every other segment is set to false.
        /// Those changes re-enter this handler but stop at the IsSelected check, so nothing
        /// cascades. The two-way bindings push each change to its view model.
        /// </summary>
        private void ItemPropertyChangedHandler(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ItemView.IsSelectedProperty.PropertyName)
            {
                if (s is ItemView view && view.IsSelected)
                {
                    _optionsGrid.Children
                        .OfType<ItemView>()
                        .Where(v => v != s)
                        .ForEach(v => v.IsSelected = false);
                }
            }
        }

        private class ItemView : ExtendedFrame
        {
            public static readonly BindableProperty IsSelectedProperty = BindingHelper.Create<ItemView, bool>(nameof(IsSelected));

            private readonly Label _label;

            public ItemView()
            {
                Content = _label = new ExtendedLabel
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = NordaTia.Resources.AppResources.Styles.SegmentedControlStyle
                };

                Padding = 0;
                BackgroundColor = AppResources.Colors.GradientStartBackground;
                GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsSelected = true )});
            }

            public bool IsSelected
            {
                get => (bool) GetValue(IsSelectedProperty);
                set => SetValue(IsSelectedProperty, value);
            }

            public ItemPosition Position
            {
                set => SetCorners(value);
            }

            private SegmentedItemViewModel ViewModel => BindingContext as SegmentedItemViewModel;


            /// <summary>
            /// Rebinds on every context change. SetBinding replaces the earlier bindings on the
            /// same properties, so reassigning the view model does not stack them.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                AddBindings();
            }

            protected override void OnPropertyChanged(string propertyName = null)
            {
                base.OnPropertyChanged(propertyName);

                // A selected segment goes transparent, so the frame's main colour shows behind
                // white text. An unselected one uses the background colour with main-colour text.
                if (propertyName == IsSelectedProperty.PropertyName)
                {
                    BackgroundColor = IsSelected ? Color.Transparent : AppResources.Colors.GradientStartBackground;
                    _label.TextColor = IsSelected ? Color.White : AppResources.Colors.AppMainColor;
                }
            }

            private void AddBindings()
            {
                _label.SetBinding(Label.TextProperty, nameof(SegmentedItemViewModel.Text));
                this.SetBinding(IsSelectedProperty, nameof(SegmentedItemViewModel.IsSelected), BindingMode.TwoWay);
            }

            /// <summary>
            /// Left rounds only the left-hand corners and Right only the right-hand ones with
            /// CornersRadius, matching the outer frame; Default clears the radius.
            /// </summary>
            private void SetCorners(ItemPosition itemPosition)
            {
                switch (itemPosition)
                {
                    case ItemPosition.Left:
                        CustomCorners = (ViewCorner.TopLeft | ViewCorner.BottomLeft, CornersRadius);
                        break;
                    case ItemPosition.Right:
                        CustomCorners = (ViewCorner.TopRight | ViewCorner.BottomRight, CornersRadius);
                        break;
                    default:
                        CornerRadius = 0;
                        break;
                }
            }

            public enum ItemPosition
            {
                Default,
                Left,
                Right
            }
        }
    }
}
