/*
 * Builds a fixed-height row with a text label on the left, one or two controls on the right, and
 * an optional small image before the label whose visibility follows GreenPointIsVisible.
 * Everything is placed in a RelativeLayout by constraints, and the x position and width of the
 * control stack are computed from the label container at layout time. The image exists only when
 * useGreenPoint is true; otherwise OnPropertyChanged ignores the flag.
 */
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.UI.CustomControls
{
    [Preserve(AllMembers = true)]
    public class LabeledControl : RelativeLayout
    {
        public static readonly BindableProperty GreenPointIsVisibleProperty =
            BindingHelper.Create<LabeledControl, bool>(nameof(GreenPointIsVisible));

        private const float _spacing = 8;

        private readonly Image _greenPointImage;

        /// <summary>
        /// Public, static and mutable. Constraint.Constant copies the value when a row is built,
        /// but the stack's lambdas read it on each layout, so a later change moves only the stacks
        /// of existing rows.
        /// </summary>
        public static float LeftPadding = 30f.OnDevice(60f);

        public bool GreenPointIsVisible
        {
            get => (bool)GetValue(GreenPointIsVisibleProperty);
            set => SetValue(GreenPointIsVisibleProperty, value);
        }

        public ExtendedLabel Label { get; set; }

        public LabeledControl(string text, View control1, View control2 = null, bool useGreenPoint = false, int labelWidthOffset = 0)
        {
            HeightRequest = 44f.OnDevice(66);
            if (useGreenPoint)
            {
                // One value serves as both width and height, and the y constraint centres the
                // image: in a 44-high row with a 15-high image, y = (44 - 15) / 2 = 14.5.
                var imageHeight = 15f.OnDevice(20);

                _greenPointImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    Source = ImageSourceHelper.GetImageSource("icon_green_point"),
                    IsVisible = false
                };

                Children.Add(_greenPointImage,
                             xConstraint: Constraint.Constant(9f.OnDevice(24)),
                             yConstraint: Constraint.RelativeToParent(parent => (parent.Height - imageHeight) / 2),
                             widthConstraint: Constraint.Constant(imageHeight),
                             heightConstraint: Constraint.Constant(imageHeight));
            }

            Label = new ExtendedLabel
            {
                Text = text,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var labelContainer = new StackLayout
            {
                Spacing = 0,
                Children = { Label }
            };

            // With no offset, the container has no width constraint and sizes to its label; a
            // nonzero offset fixes its width at the parent width minus the offset, for example 320
            // - 120 = 200.
            if (labelWidthOffset == 0)
            {
                Children.Add(labelContainer, Constraint.Constant(LeftPadding), null, null, Constraint.RelativeToParent(parent => parent.Height));
            }
            else
            {
                Children.Add(labelContainer, Constraint.Constant(LeftPadding), null, Constraint.RelativeToParent(parent => parent.Width - labelWidthOffset), Constraint.RelativeToParent(parent => parent.Height));
            }

            control1.HorizontalOptions = LayoutOptions.EndAndExpand;
            control1.VerticalOptions = LayoutOptions.CenterAndExpand;

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Padding = new Thickness(0, 0, 12f.OnDevice(20), 0),
                Children = { control1 }
            };

            if (control2 != null)
            {
                control2.HorizontalOptions = LayoutOptions.End;
                control2.VerticalOptions = LayoutOptions.CenterAndExpand;
                stackLayout.Children.Add(control2);
            }

            // The stack starts after the label container plus _spacing and takes the rest of the
            // width. With LeftPadding 30, a container at Y 0 that is 100 wide, and a 320-wide
            // parent, x = 30 + 0 + 100 + 8 = 138 and width = 320 - 138 = 182.
            Children.Add(stackLayout, Constraint.RelativeToView(labelContainer, (parent, subling) => LeftPadding + subling.Y + subling.Width + _spacing), null, Constraint.RelativeToView(labelContainer, (parent, subling) => parent.Width - (LeftPadding + subling.Y + subling.Width + _spacing)), Constraint.RelativeToParent(parent => parent.Height));
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == GreenPointIsVisibleProperty.PropertyName && _greenPointImage != null)
            {
                _greenPointImage.IsVisible = GreenPointIsVisible;
            }
        }

    }
}
