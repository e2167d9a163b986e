/*
 * Lays out a three-column navigation bar: left, middle and right StackLayouts sit side by side in
 * the inherited RelativeLayout, each as wide as a fraction of the parent width. Initialize must
 * run before BuildLayout, because BuildLayout places the columns that Initialize creates; AddItems
 * then fills the columns. Top paddings follow StatusBarHeight and are recomputed on orientation
 * change. When no right item is present, size changes of the middle item resize the columns. An
 * item too wide for a centered middle column is left-aligned in a wider column, and one that fits
 * is centered again between equal side columns.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Common.UI.Views;
using Common.Enums;
using Common.Resources;

namespace Common.UI.CustomControls
{
    public class NavigationBar : NavigationView
    {
        /// <summary>
        /// Guard for OnMiddleItemSizeChanged. It is false while the handler resizes columns, so a
        /// size change raised during that work returns at once instead of resizing again.
        /// </summary>
        private bool _isMiddleItemSizeUpdated = true;

        /// <summary>
        /// Stays null until BuildLayout fills in a default, so a subclass can set its own value
        /// before the layout is built. The three defaults sum to 1.
        /// </summary>
        protected double? LeftStackLayoutProportion;
        protected double? MiddleStackLayoutProportion;
        protected double? RightStackLayoutProportion;

        protected StackLayout LeftStackLayout { get; private set; }
        protected StackLayout MiddleStackLayout { get; private set; }
        protected StackLayout RightStackLayout { get; private set; }

        public override void Initialize()
        {
            base.Initialize();

            LeftStackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            MiddleStackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            RightStackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Needs the three columns created above, because it assigns their paddings.
            CalculatePaddings();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Defaults apply only to null values, so proportions set by InvalidateProportions
            // survive the rebuild. With the defaults and a width of 400, the columns are 108, 184
            // and 108 wide.
            LeftStackLayoutProportion = LeftStackLayoutProportion ?? 0.27;
            MiddleStackLayoutProportion = MiddleStackLayoutProportion ?? 0.46;
            RightStackLayoutProportion = RightStackLayoutProportion ?? 0.27;

            RelativeLayout.Children.Add(
                LeftStackLayout,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width * LeftStackLayoutProportion.Value),
                Constraint.RelativeToParent(parent => parent.Height));

            // Each column starts at the right edge of the one before it, so the columns chain left
            // to right.
            RelativeLayout.Children.Add(
                MiddleStackLayout,
                Constraint.RelativeToView(LeftStackLayout, (parent, subview) => subview.Bounds.Right),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width * MiddleStackLayoutProportion.Value),
                Constraint.RelativeToParent(parent => parent.Height));

            RelativeLayout.Children.Add(
                RightStackLayout,
                Constraint.RelativeToView(MiddleStackLayout, (parent, subview) => subview.Bounds.Right),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width * RightStackLayoutProportion.Value),
                Constraint.RelativeToParent(parent => parent.Height));
        }

        public override void OnOrientationChanged(PageOrientation orientation)
        {
            base.OnOrientationChanged(orientation);

            // Recomputes paddings from the current StatusBarHeight, then reruns the middle-item
            // width check by hand with a null sender.
            CalculatePaddings();
            OnMiddleItemSizeChanged(null, new EventArgs());
        }
        
        public override void Dispose()
        {
            base.Dispose();

            // Detaches the size handler that AddItems attached to a middle item.
            var middleItemView = MiddleStackLayout.Children.FirstOrDefault();
            if (middleItemView != null)
            {
                middleItemView.SizeChanged -= OnMiddleItemSizeChanged;
            }

            // The columns are set to null after clearing, so no other member that uses them can
            // run after Dispose.
            LeftStackLayout.Children.Clear();
            LeftStackLayout = null;

            MiddleStackLayout.Children.Clear();
            MiddleStackLayout = null;

            RightStackLayout.Children.Clear();
            RightStackLayout = null;
        }

        /// <summary>
        /// Appends each non-null item to its column. Side items are aligned to the outer edges, and
        /// for an ExtendedButton the text alignment is matched too.
        /// </summary>
        public void AddItems(View leftItem = null,
                             View middleItem = null,
                             View rightItem = null)
        {
            if (leftItem != null)
            {
                leftItem.HorizontalOptions = LayoutOptions.Start;
                leftItem.VerticalOptions = LayoutOptions.CenterAndExpand;

                AlignSideButton(leftItem, TextAlignment.Start);

                LeftStackLayout.Children.Add(leftItem);
            }
            if (middleItem != null)
            {
                middleItem.HorizontalOptions = LayoutOptions.CenterAndExpand;
                middleItem.VerticalOptions = LayoutOptions.CenterAndExpand;

                MiddleStackLayout.Children.Add(middleItem);
            }             
            if (rightItem != null)
            {
                rightItem.HorizontalOptions = LayoutOptions.End;
                rightItem.VerticalOptions = LayoutOptions.CenterAndExpand;

                AlignSideButton(rightItem, TextAlignment.End);

                RightStackLayout.Children.Add(rightItem);
            }
            else if (middleItem != null)
            {
                // Only a middle item added without a right item in the same call gets the size
                // handler. The handler still checks the right column itself.
                middleItem.SizeChanged += OnMiddleItemSizeChanged;
            }
        }

        public void RemoveItems(bool left = false, bool middle = false, bool right = false)
        {
            if (left)
            {
                LeftStackLayout.Children.Clear();
            }
            if (middle)
            {
                MiddleStackLayout.Children.Clear();
            }
            if (right)
            {
                RightStackLayout.Children.Clear();
            }
        }

        /// <summary>
        /// Adds an extra view directly to the RelativeLayout, outside the three columns. The given
        /// constraints, null included, are passed through unchanged.
        /// </summary>
        public void AddChildren<T>(T view,
                                   Constraint xConstraint = null,
                                   Constraint yConstraint = null,
                                   Constraint widthConstraint = null,
                                   Constraint heightConstraint = null) where T : View
        {
            RelativeLayout.Children.Add(
                view,
                xConstraint: xConstraint,
                yConstraint: yConstraint,
                widthConstraint: widthConstraint,
                heightConstraint: heightConstraint);
        }

        public void InvalidateProportions(double leftProportion,
                                          double middleProportion,
                                          double rightProportion)
        {
            // Takes the columns out so that BuildLayout can add them again with constraints that
            // read the new proportions. Nothing checks that the three values sum to 1.
            RelativeLayout.Children.Remove(RightStackLayout);

            RelativeLayout.Children.Remove(MiddleStackLayout);

            RelativeLayout.Children.Remove(LeftStackLayout);

            LeftStackLayoutProportion = leftProportion;
            MiddleStackLayoutProportion = middleProportion;
            RightStackLayoutProportion = rightProportion;

            BuildLayout();
        }

        public void InvalidateHeight(int height)
        {
            // Keeps the inherited NavigationBarHeight and the requested height in step.
            NavigationBarHeight = height;
            HeightRequest = height;
        }

        public void InvalidateMiddleSectionTopPadding(int paddingTop = 0)
        {
            // For now the padding is paddingTop alone. The stored value is added to
            // StatusBarHeight the next time CalculatePaddings runs. For example, with
            // StatusBarHeight 24 and paddingTop 10, the top padding is 10 now and 34 after an
            // orientation change.
            MiddleStackLayout.Padding = new Thickness(0, paddingTop, 0, 0);
            AndroidStatusBarMiddleSectionPadding = paddingTop;
        }

        /// <summary>
        /// Views other than ExtendedButton are left unchanged.
        /// </summary>
        private static void AlignSideButton(View v, TextAlignment alignment)
        {
            var extendedButton = v as ExtendedButton;
            if (extendedButton != null)
            {
                extendedButton.HorizontalTextAlignment = alignment;
            }
        }

        /// <summary>
        /// Side columns get the shared horizontal padding on their outer edge only. The middle
        /// column has no horizontal padding.
        /// </summary>
        private void CalculatePaddings()
        {
            LeftStackLayout.Padding = new Thickness()
            {
                Left = AppResources.Constants.HorizontalPadding,
                Top = StatusBarHeight,
            };
            MiddleStackLayout.Padding = new Thickness()
            {
                Top = StatusBarHeight + AndroidStatusBarMiddleSectionPadding,
            };
            RightStackLayout.Padding = new Thickness()
            {
                Top = StatusBarHeight,
                Right = AppResources.Constants.HorizontalPadding,
            };
        }

        private void OnMiddleItemSizeChanged(object sender, EventArgs e)
        {
            if (!_isMiddleItemSizeUpdated)
            {
                return;
            }

            _isMiddleItemSizeUpdated = false;

            // Resizing happens only while the right column is empty.
            if (!RightStackLayout.Children.Any())
            {
                var middleItemView = MiddleStackLayout.Children.FirstOrDefault();
                // A width of 0 means the item has not been measured yet, so it is skipped.
                if (middleItemView != null
                        && middleItemView.Width > 0)
                {
                    var middleItemWidth = middleItemView.Width;
                    // Room the item has in the current middle column. With a width of 400, a
                    // proportion of 0.46 and no horizontal padding, this is 184, and an item 184
                    // wide or wider counts as bigger.
                    var middleMaxWidth = (Width * MiddleStackLayoutProportion) - MiddleStackLayout.Padding.HorizontalThickness;
                    var isContentBigger = !(middleItemWidth < middleMaxWidth);
                    var isStart = middleItemView.HorizontalOptions.Alignment == LayoutAlignment.Start;

                    if (!isContentBigger)
                    {
                        // A fitting item that was left-aligned gets symmetric columns back. With a
                        // left proportion of 0.27, that gives 0.27, 0.46 and 0.27, and the item is
                        // centered. A fitting centered item is left as is.
                        if (isStart)
                        {
                            InvalidateProportions(
                                LeftStackLayoutProportion.Value,
                                1 - LeftStackLayoutProportion.Value * 2,
                                LeftStackLayoutProportion.Value);

                            middleItemView.HorizontalOptions = LayoutOptions.CenterAndExpand;
                        }
                    }
                    else if (!isStart)
                    {
                        // A centered item that is too wide gets most of the width. With a left
                        // proportion of 0.27, the middle becomes 1 - 0.27 - 0.05 = 0.68, which is
                        // 272 of 400, and the item is left-aligned.
                        var rightPadding = 0.05;
                        InvalidateProportions(
                            LeftStackLayoutProportion.Value,
                            1 - LeftStackLayoutProportion.Value - rightPadding,
                            rightPadding);

                        middleItemView.HorizontalOptions = LayoutOptions.Start;
                    }
                }
            }

            _isMiddleItemSizeUpdated = true;
        }
    }
}
