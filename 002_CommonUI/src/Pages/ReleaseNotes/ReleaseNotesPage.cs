/*
 * Shows release notes as a card carousel under a navigation bar that holds a title and a dismiss
 * button. The footer has previous and next buttons with a row of dot indicators between them.
 * PageCount and Position are bindable properties filled from the view model, and the carousel's
 * selected index is bound two-way to a Position path, so moving between cards and changing the
 * view model's position both reach the dots. A change of PageCount rebuilds the dots and a change
 * of Position recolors them, both posted to the main thread. Bindings are attached and removed
 * through the base class's AddBindings and RemoveBindings hooks.
 */
using PanCardView;
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources;
using static Common.Resources.AppResources;
using Common.Resources.Multilingual;
using Common.UI.Views.ReleaseNotes;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.ReleaseNotes;
using Xamarin.Forms;
using TextAlignment = Xamarin.Forms.TextAlignment;

namespace Common.UI.Pages.ReleaseNotes
{
    public class ReleaseNotesPage<T> : BasePage<T>, IStorablePage where T : BaseReleaseNotesViewModel, new()
    {
        /// <summary>
        /// The carousel's height is the parent's height minus this value, and the footer starts at
        /// that same y position.
        /// </summary>
        private static int FooterHeight = DeviceExtensions.OnDevice(60, 80);

        /// <summary>
        /// The carousel is inset by this amount on both sides. For example, with a parent 375 wide
        /// and a padding of 20, the carousel is 335 wide.
        /// </summary>
        private static int HorizontalPadding = DeviceExtensions.OnDevice(20, 30);
        
        private ExtendedLabel _titleLabel;
        private ExtendedCarouselView _carouselView;
        private Button _dismishButton;
        private Button _prevButton;
        private Button _nextButton;
        private StackLayout _footerLayout;

        public static readonly BindableProperty PageCountProperty = BindingHelper.Create<ReleaseNotesPage<T>, int>(nameof(PageCount));

        public int PageCount
        {
            get => (int) GetValue(PageCountProperty);
            set => SetValue(PageCountProperty, value);
        }

        public static readonly BindableProperty PositionProperty = BindingHelper.Create<ReleaseNotesPage<T>, int>(nameof(Position));

        public int Position
        {
            get => (int) GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
        
        public ReleaseNotesPage() : base(true, false, false, true, false)
        {
        }
        
        /// <summary>
        /// Saving this page only records the current version through VersionInfo.
        /// </summary>
        public void SaveState()
        {
            VersionInfo.SaveCurrentVersion();
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            DeviceExtensions.OnDevice(null, () => NavigationBar.InvalidateHeight(66));
            
            _titleLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center
            };

            _carouselView = new ExtendedCarouselView
            {
                ItemTemplate = new DataTemplate(typeof(ReleaseNotesItemView))
            };

            _dismishButton = new ExtendedButton
            {
                Text = CommonLabels.Dismiss,
                Padding = new Thickness
                {
                    Right = DeviceExtensions.OnDevice<double>(0, 30)
                }
            };

            _prevButton = new ExtendedButton
            {
                Text = CommonLabels.Previous,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                DisableTextColor = AppResources.Colors.GradientStartBackground,
                UseCustomDisableTextColor = true
            };

            _nextButton = new ExtendedButton
            {
                Text = CommonLabels.Next,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                DisableTextColor = AppResources.Colors.GradientStartBackground,
                UseCustomDisableTextColor = true
            };

            // The footer starts with exactly two children. Dots are inserted between them, so the
            // number of dots is always Children.Count minus 2.
            _footerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(HorizontalPadding, 0),
                Spacing = 10,
                Children = { _prevButton, _nextButton }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            NavigationBar.AddItems(null, _titleLabel, _dismishButton);
            
            RootRelativeLayout.Children.Add(_carouselView,
                Constraint.Constant(HorizontalPadding),
                null,
                Constraint.RelativeToParent(parent => parent.Width - (2 * HorizontalPadding)),
                Constraint.RelativeToParent(parent => parent.Height - FooterHeight));

            // The footer spans the full width at y = parent height minus FooterHeight, with a
            // fixed height of 80.
            RootRelativeLayout.Children.Add(_footerLayout,
                null,
                Constraint.RelativeToParent(parent => parent.Height - FooterHeight),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(80));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _titleLabel.SetStyle(AppResources.Styles.LocationPageTitleLabel);
            _dismishButton.SetStyle(AppResources.Styles.ReleaseNotesButtonStyle);
            _prevButton.SetStyle(AppResources.Styles.ReleaseNotesButtonStyle);
            _nextButton.SetStyle(AppResources.Styles.ReleaseNotesButtonStyle);
        }
        
        protected override void AddBindings()
        {
            base.AddBindings();
            _titleLabel.SetBinding(Label.TextProperty, nameof(ViewModel.PageTitle));
            _carouselView.SetBinding(CardsView.ItemsSourceProperty, nameof(ViewModel.ReleaseNotes));
            // Two-way, so swiping the carousel writes the new index back to the source.
            _carouselView.SetBinding(CardsView.SelectedIndexProperty, nameof(Position), mode: BindingMode.TwoWay);
            _dismishButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            _prevButton.SetBinding(Button.CommandProperty, nameof(ViewModel.PrevCommand));
            _prevButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsPrevButtonVisible));
            _nextButton.SetBinding(Button.CommandProperty, nameof(ViewModel.NextCommand));
            _nextButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsNextButtonVisible));
            this.SetBinding(PageCountProperty, nameof(ViewModel.PageCount));
            this.SetBinding(PositionProperty, nameof(ViewModel.Position));
        }

        /// <summary>
        /// Removes the bindings in the reverse order of AddBindings before the base class removes
        /// its own.
        /// </summary>
        protected override void RemoveBindings()
        {
            RemoveBinding(PositionProperty);
            RemoveBinding(PageCountProperty);
            _nextButton.RemoveBinding(IsEnabledProperty);
            _nextButton.RemoveBinding(Button.CommandProperty);
            _prevButton.RemoveBinding(IsEnabledProperty);
            _prevButton.RemoveBinding(Button.CommandProperty);
            _dismishButton.RemoveBinding(Button.CommandProperty);
            _carouselView.RemoveBinding(CardsView.SelectedIndexProperty);
            _carouselView.RemoveBinding(CardsView.ItemsSourceProperty);
            _titleLabel.RemoveBinding(Label.TextProperty);
            
            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the notes are loaded again each time the page is shown.
            ViewModel.PopulateData();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == PageCountProperty.PropertyName)
            {
                // Footer changes are posted to the main thread instead of running inline within
                // the property change.
                Device.BeginInvokeOnMainThread(RebuildIndicators);
            }
            else if (propertyName == PositionProperty.PropertyName)
            {
                Device.BeginInvokeOnMainThread(UpdateIndicatorsState);
            }
        }

        /// <summary>
        /// Makes the dot count equal PageCount. With 5 children (3 dots) and PageCount 1, it
        /// removes 5-2-1 = 2 dots. With PageCount 4, it inserts 4+2-5 = 1 dot. When the counts
        /// already match, neither loop runs.
        /// </summary>
        private void RebuildIndicators()
        {
            //Removing extra views
            if ((_footerLayout.Children.Count - 2) > PageCount)
            {
                for (int i = _footerLayout.Children.Count - 2 - PageCount; i > 0; i--)
                {
                    // Index 1 is always the first dot, so the previous button stays first and the
                    // next button stays last.
                    _footerLayout.Children.RemoveAt(1);
                }
            }
            else
            {
                for (int i = PageCount + 2 - _footerLayout.Children.Count; i > 0; i--)
                {
                    var button = new ExtendedButton
                    {
                        CustomCornerRadius = 4,
                        HeightRequest = 8,
                        WidthRequest = 8,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };

                    // Inserting at index 1 keeps the next button as the last child.
                    _footerLayout.Children.Insert(1, button);
                }
            }

            // New dots get their colors straight away instead of waiting for the next Position
            // change.
            UpdateIndicatorsState();
        }

        private void UpdateIndicatorsState()
        {
            // Walks the dots from the last one down to index 1. The dot at index i stands for page
            // i-1, so Position 0 highlights child 1 and every other dot gets the indicator color.
            for (int i = _footerLayout.Children.Count - 2; i > 0; i--)
            {
                // Children that are not buttons are skipped and keep their color.
                if(!(_footerLayout.Children[i] is ExtendedButton button))
                {
                    continue;
                }

                button.BackgroundColor = i - 1 == Position 
                    ? AppResources.Colors.ReleaseNotesButtonText
                    : AppResources.Colors.ReleaseNotesIndicator;
            }
        }
    }
}
