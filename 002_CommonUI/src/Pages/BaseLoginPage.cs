/*
 * Builds a login page from a form view, a footer view and a logo, with the form and footer types
 * set by the generic parameters. Initialize creates the pieces, and the binding overrides tie the
 * logo height to Orientation. Orientation changes call RebuildLayout, which subclasses override to
 * supply spacing and a centering form. It clears the root layout and stacks everything in a scroll
 * view, or centers the form with the logo above and the footer at the bottom.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Common.UI.Extensions;
using Common.UI.Converters;
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Views;
using Common.ViewModels;
using Xamarin.Forms;
using PageOrientation = Common.Enums.PageOrientation;

namespace Common.UI.Pages
{
    public class BaseLoginPage<TViewModel, TFormView, TFooterView> : BasePage<TViewModel>
        where TViewModel : BasePageViewModel, new()
        where TFormView : BaseView, new()
        where TFooterView : BaseView, new()
    {
        protected TFormView FormView;
        protected TFooterView FooterView;
        protected Image LogoImage;

        /// <summary>
        /// Starts true and is cleared on the first orientation-driven rebuild; nothing shown sets
        /// it back, so tablets rebuild only once.
        /// </summary>
        private bool _isFirstTabletLoad = true;

        public BaseLoginPage(bool hasLoadingIndicator = false)
            : base(false, hasLoadingIndicator, false, true, true)
        {
        }

        /// <summary>
        /// FormView and FooterView are added to Subviews before base.Initialize runs; LogoImage is
        /// built afterwards and must exist before AddBindings or RemoveBindings touch it.
        /// </summary>
        protected override void Initialize()
        {
            FormView = new TFormView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            FooterView = new TFooterView();

            Subviews.Add(FormView);
            Subviews.Add(FooterView);

            base.Initialize();

            LogoImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                AutomationId = $"{GetType().Name}_LogoImage"
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // The logo height follows the bound Orientation value through the converter rather
            // than being fixed.
            LogoImage.SetBinding(
                VisualElement.HeightRequestProperty,
                "Orientation",
                converter: new OrientationToLogoImageHeightConverter()
            );
        }

        protected override void RemoveBindings()
        {
            // Removed before the base call, mirroring AddBindings where it is set after it.
            LogoImage.RemoveBinding(VisualElement.HeightRequestProperty);

            base.RemoveBindings();
        }

        protected override void OnOrientationChanged(PageOrientation orientation)
        {
            base.OnOrientationChanged(orientation);

            // Phones rebuild on every orientation change, tablets only while the flag is still
            // true, and other idioms never.
            if (Device.Idiom == TargetIdiom.Phone || Device.Idiom == TargetIdiom.Tablet && _isFirstTabletLoad)
            {
                // FormView width reauires first time comming from one orientation to another,
                // this boolean is to prevent an infinite layout loop for non-phones.
                _isFirstTabletLoad = false;
                RebuildLayout(orientation);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.PopulateData();

            if (Device.Idiom == TargetIdiom.Phone && SafeArea.IsZero())
            {
                // This delay is required because Bounds are not immediately kicked in on iOS devices,
                // which then requires the footer rectangle to be hardcoded for correct display.
                await Task.Delay(500).ConfigureAwait(true);

                if (SafeArea.IsSafeAreaApplicable())
                {
                    // The footer rectangle is recomputed from the root layout's current size,
                    // replacing any earlier constraint.
                    RelativeLayout.SetBoundsConstraint(
                        FooterView,
                        BoundsConstraint.FromExpression(() => GetRectangleForFooterView()));

                    RootRelativeLayout.ForceLayout();
                }
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to call the overload below with their own values.
        /// </summary>
        protected virtual void RebuildLayout(PageOrientation orientation)
        {
        }

        /// <summary>
        /// The centering form gets its top-left at the parent's center, and FormView is offset back
        /// by half that form's size, landing where a centered copy would sit; e.g. parent width 800
        /// and centering width 400 give FormView X = 400 - 200 = 200. The logo sits above FormView
        /// by its height plus a spacing constant.
        /// </summary>
        protected void RebuildLayout(PageOrientation orientation, double topPadding, double spacing, TFormView formForCentering)
        {
            RootRelativeLayout.RemoveChildren();

            // Landscape phones get a scrolling stack of logo, form and footer; every other case
            // falls through to the centered layout.
            if (Device.Idiom == TargetIdiom.Phone && !orientation.IsPortrait())
            {
                var childrens = RootRelativeLayout.Children;

                var scrollView = new ScrollView
                {
                    Content = new StackLayout
                    {
                        Padding = new Thickness
                        {
                            Top = topPadding
                        },
                        Spacing = spacing,
                        Children =
                        {
                            LogoImage,
                            FormView,
                            FooterView
                        }
                    }
                };

                // The scroll view fills the parent's width, and its height is the parent's less
                // half the bottom safe area.
                childrens.Add(scrollView,
                    xConstraint: null,
                    yConstraint: null,
                    widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                    heightConstraint: Constraint.RelativeToParent(parent => parent.Height - SafeArea.Bottom / 2));

                return;
            }

            // "Form View"
            RootRelativeLayout.Children.Add(
                formForCentering,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width / 2),
                yConstraint: Constraint.RelativeToParent(parent => parent.Height / 2),
                widthConstraint: Constraint.Constant(formForCentering.WidthRequest),
                heightConstraint: null
            );

            // "Form View"
            RootRelativeLayout.Children.Add(
                FormView,
                xConstraint: Constraint.RelativeToView(formForCentering, (parent, sibling) => sibling.X - sibling.Width / 2),
                yConstraint: Constraint.RelativeToView(formForCentering, (parent, sibling) => sibling.Y - sibling.Height / 2),
                widthConstraint: Constraint.Constant(FormView.WidthRequest),
                heightConstraint: null
            );

            // Logo
            RootRelativeLayout.Children.Add(
                LogoImage,
                xConstraint: Constraint.RelativeToView(FormView, (parent, sibling) => sibling.X),
                yConstraint: Constraint.RelativeToView(FormView, (parent, sibling) => sibling.Y - LogoImage.HeightRequest - AppResources.Constants.SpacingBetweenLogoImageAndForm),
                widthConstraint: Constraint.RelativeToView(FormView, (parent, sibling) => sibling.Width),
                heightConstraint: Constraint.RelativeToView(FormView, (parent, sibling) => LogoImage.HeightRequest)
            );

            // Footer
            RootRelativeLayout.Children.Add(
                FooterView,
                () => GetRectangleForFooterView());
        }

        /// <summary>
        /// Pins the footer across the full width, lifted by half the bottom safe area; e.g. layout
        /// height 800, footer height 100 and safe bottom 34 give y = 800 - 100 - 17 = 683.
        /// </summary>
        private Rectangle GetRectangleForFooterView()
        {
            return new Rectangle(
                x: 0,
                y: RootRelativeLayout.Height - FooterView.HeightRequest - SafeArea.Bottom / 2,
                width: RootRelativeLayout.Width,
                height: FooterView.HeightRequest);
        }
    }
}
