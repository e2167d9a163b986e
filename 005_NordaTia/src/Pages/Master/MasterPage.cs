/*
 * Builds the side-menu page on top of CrossCuttingMasterPage, with a header view, a footer view
 * and a verification row (separator, attention icon and label) inserted right below the header.
 * The row shows the view model's VerifyItemText, is visible only while IsVerificationNecessary is
 * true, and runs VerifyCommand when tapped. Bindings are added after the base class's own and
 * removed in mirrored order before them.
 */
using Common.UI;
using Common.UI.Pages.Master;
using NordaTia.Resources.Multilingual;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.Master;
using NordaTia.Views.Master;

using Common.UI.Extensions;
using Common.UI.CustomControls;
using Common.Infrastructure.Extensions;
using Common.Resources;

using Xamarin.Forms;

namespace NordaTia.Pages.Master
{
    public class MasterPage : CrossCuttingMasterPage<MasterPageViewModel>
    {
        /// <summary>
        /// Created together with the page, so AddBindings always has an object to bind; it sits on
        /// the inner horizontal row, so the separator above that row does not react to taps.
        /// </summary>
        private readonly TapGestureRecognizer _verifyGestureRecognizer = new TapGestureRecognizer();

        private StackLayout _verifyLayout;
        private ExtendedLabel _verifyLabel;

        /// <summary>
        /// Icon edge length, either 26 or 39 depending on what OnDevice selects.
        /// </summary>
        private static readonly double VerifyImageSize = 26.OnDevice(39);


        protected override void Initialize()
        {
            // HeaderView is assigned before base.Initialize and FooterView after it; BuildLayout
            // later looks the header up among ContentLayout's children.
            HeaderView = new MasterHeaderView();

            base.Initialize();

            FooterView = new MasterFooterView();

            _verifyLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            _verifyLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                    {
                        new SeparatorView(),
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(AppResources.Constants.HorizontalPadding,
                                15.OnDevice(10)),
                            GestureRecognizers = { _verifyGestureRecognizer },
                            Children =
                            {
                                new Image
                                {
                                    WidthRequest = VerifyImageSize,
                                    HeightRequest = VerifyImageSize,
                                    Source = ImageSource.FromFile("attention")
                                },
                                _verifyLabel
                            }
                        }
                    }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Places the verification row directly after the header; if HeaderView is not among
            // the children, IndexOf returns -1 and the row is inserted at position 0.
            int index = ContentLayout.Children.IndexOf(HeaderView);

            ContentLayout.Children.Insert(index + 1, _verifyLayout);
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            // The background color comes from Common.Resources rather than the app's own
            // AppResources, hence the fully qualified names on these lines.
            BackgroundColor = Common.Resources.AppResources.Colors.GradientStartBackground;

            _verifyLabel.SetStyle(NordaTia.Resources.AppResources.Styles.SlideMenu.VerifyLabel);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _verifyGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.VerifyCommand));
            // Hiding _verifyLayout hides the separator together with the tappable row.
            _verifyLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.IsVerificationNecessary));
            _verifyLabel.SetBinding(Label.TextProperty, nameof(ViewModel.VerifyItemText));
        }

        protected override void RemoveBindings()
        {
            _verifyLabel.RemoveBinding(Label.TextProperty);
            _verifyLayout.RemoveBinding(IsVisibleProperty);
            _verifyGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);

            base.RemoveBindings();
        }
    }
}
