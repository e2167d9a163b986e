/*
 * Lays out one child view per key in a row, or in a column when Orientation is vertical, framed by
 * an optional fixed-size view before and after them. Initialize gives each key a share of the
 * space, either from the proportions passed in or as an even split. It creates a TView for each
 * key and queues those that are BaseViews as subviews, along with any BaseView edge views.
 * BuildLayout then places everything in nested RelativeLayouts. It reads ChildrenViews and the
 * edge views, so Initialize must run first.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Common.UI.Interfaces;
using Common.UI.ViewModels;
using Core.Extensions;
using System.Linq;
using System;

namespace Common.UI.Views
{
    /// <summary>
    /// Base View for EnumerableViewModel. Should not be implemented directly. Can hold any number of Child Views: first, last and any number in the middle.
    /// The TView must have a parameterless constructor. 

    /// If proportoins are specified, they are taken in the order of Dictionary Keys
    /// E.g. for 
    /// Dictionary<StackOrientation.Left, 0.2f>,
    /// Dictionary<StackOrientation.Right, 0.8f> Children will be
    /// one -> 20%
    /// two -> 80%
    /// </summary>
    /// <typeparam name="TView">TView - EnumerableView's child type.</typeparam>
    /// <typeparam name="TViewModel">TViewModel - Data Binding Target model</typeparam>
    public abstract class EnumerableView<TView, TViewModel> : ModeledBaseView<TViewModel>
        where TView : View, new()
        where TViewModel : EnumerableViewModel, new()
    {
        /// <summary>
        /// The space between children in logical pixels
        /// </summary>
        public double Spacing { get; set; }
        /// <summary>
        /// This is the direction of for Children iteration, defining their relative position.
        /// The View displays itself like a StackView, but Horizontal is default for it
        /// </summary>
        public StackOrientation Orientation { get; set; }

        /// <summary>
        /// Ccontains Views, whose layout is specified eharaly, then it's not bound to layout
        /// </summary>
        protected readonly Dictionary<string, PropotionalView> ChildrenViews;

        /// <summary>
        /// Leading edge view; a subclass may assign it before Initialize, otherwise a zero-sized
        /// ContentView stands in and takes no room.
        /// </summary>
        protected Xamarin.Forms.ContentView FirstView;

        protected Xamarin.Forms.ContentView LastView;


        /// <summary>
        /// One share per key, matched to Keys by position; null or empty means an even split.
        /// </summary>
        private readonly float[] _proportions;

        /// <summary>
        /// Its count fixes how many children are created, and each key must be unique because it
        /// becomes a dictionary key.
        /// </summary>
        protected abstract IList<string> Keys { get; }

        protected EnumerableView(float[] proportions = null)
        {
            _proportions = proportions;
            Spacing = 0;
            Orientation = StackOrientation.Horizontal;
            ChildrenViews = new Dictionary<string, PropotionalView>();
        }

        public override void Initialize()
        {
            // initializing empty view for layout
            InitializeEdgedView(ref FirstView);

            var viewsWithProportions = new Dictionary<string, float>();
            if (_proportions != null && _proportions.Any())
            {
                // When proportions are given, their count must match the key count or
                // initialisation throws; e.g. keys A and B with 0.2 and 0.8 give A 20% and B 80%
                // of the length left after spacing.
                if (Keys.Count() != _proportions.Count())
                {
                    throw new Exception("The number of keys is not equal to the number of proportions");
                }
                for (var i = 0; i < Keys.Count(); i++)
                {
                    viewsWithProportions.Add(Keys.ElementAt(i), _proportions[i]);
                }
            }
            else
            {
                if (Keys.Count() < 0)
                {
                    throw new Exception("Tne number of keys should be more or equal to zero for the EnumerableView without proportions");
                }

                // Without proportions every key gets the same share, e.g. four keys get 0.25 each.
                var propotion = 1f / Keys.Count();
                foreach (var key in Keys)
                {
                    viewsWithProportions.Add(key, propotion);
                }
            }

            // Children are created in the order of viewsWithProportions; adding a key that
            // ChildrenViews already holds throws, so Initialize can succeed only once per
            // instance.
            foreach (var child in viewsWithProportions)
            {
                var childView = new PropotionalView
                {
                    View = new TView(),
                    Proportion = child.Value
                };

                ChildrenViews.Add(child.Key, childView);
            }

            // Only children derived from BaseView join Subviews and receive the passed-on
            // lifecycle calls; plain Xamarin views are only placed.
            Subviews.AddRange(ChildrenViews.Values.Select(x => x.View).OfType<BaseView>());

            // initializing empty view for layout
            InitializeEdgedView(ref LastView);

            // Runs last, so all subviews queued above are initialised in order: leading edge,
            // children, trailing edge.
            base.Initialize();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Total length taken by the gaps between neighbours; n children have n-1 gaps, e.g. 4
            // children with Spacing 10 give 30.
            double lenghOfAllSpacings = (ChildrenViews.Count-1) * Spacing;
            // Each later child is positioned relative to the one before it, starting from the
            // first.
            var previousControl = ChildrenViews.Values.First();

            var relativeSubviewsLayout = new RelativeLayout();
            var relativeContainerLayout = new RelativeLayout();

            if (Orientation == StackOrientation.Horizontal)
            {
                // The first child sits at the origin, and its width is its share of the inner
                // layout's width minus the gaps, e.g. width 400, gaps 30 and share 0.25 give 92.5.
                relativeSubviewsLayout.Children.Add(
                    previousControl.View,
                    null,
                    null,
                    Constraint.RelativeToParent((parent) => ((parent.Width - lenghOfAllSpacings) * ChildrenViews.Values.First().Proportion)),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );

                foreach (var child in ChildrenViews.Values.Skip(1))
                {
                    relativeSubviewsLayout.Children.Add(
                        child.View,
                        Constraint.RelativeToView(previousControl.View, (parent, subling) =>
                        {
                            // Each child starts one Spacing past the right edge of the one before
                            // it, e.g. a right edge at 92.5 with Spacing 10 puts it at 102.5.
                            return subling.Bounds.Right + Spacing;
                        }),
                        null,
                        Constraint.RelativeToParent((parent) => { return ((parent.Width - lenghOfAllSpacings) * child.Proportion); }),
                        Constraint.RelativeToParent((parent) => { return parent.Height; })
                    );

                    previousControl = child;
                }

                // Edge sizes are read once here as constants, so later changes to their
                // WidthRequest do not move them.
                relativeContainerLayout.Children.Add(
                    FirstView,
                    null,
                    null,
                    Constraint.Constant(FirstView.WidthRequest),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );

                // The inner layout fills the width between the two edge views, and that width is
                // the parent width its children's constraints use.
                relativeContainerLayout.Children.Add(
                    relativeSubviewsLayout,
                    Constraint.Constant(FirstView.WidthRequest),
                    null,
                    Constraint.RelativeToParent((parent) => { return parent.Width - FirstView.WidthRequest - LastView.WidthRequest; }),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );

                relativeContainerLayout.Children.Add(
                    LastView,
                    Constraint.RelativeToParent((parent) => { return parent.Width - LastView.WidthRequest; }),
                    null,
                    Constraint.Constant(LastView.WidthRequest),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );
            }
            else
            {
                // Vertical mode mirrors the horizontal one: shares apply to the height, and each
                // child starts one Spacing below the bottom of the one before it.
                relativeSubviewsLayout.Children.Add(
                    previousControl.View,
                    null,
                    null,
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.RelativeToParent((parent) => ((parent.Height - lenghOfAllSpacings) * ChildrenViews.Values.First().Proportion))
                );

                foreach (var child in ChildrenViews.Values.Skip(1))
                {
                    relativeSubviewsLayout.Children.Add(
                        child.View,
                        null,
                        Constraint.RelativeToView(previousControl.View, (parent, subling) =>
                        {
                            return subling.Bounds.Bottom + Spacing;
                        }),
                        Constraint.RelativeToParent(parent => parent.Width),
                        Constraint.RelativeToParent((parent) =>
                            (parent.Height - lenghOfAllSpacings) * child.Proportion)
                    );

                    previousControl = child;
                }

                relativeContainerLayout.Children.Add(
                    FirstView,
                    null,
                    null,
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.Constant(FirstView.HeightRequest)
                );

                relativeContainerLayout.Children.Add(
                    relativeSubviewsLayout,
                    null,
                    Constraint.Constant(FirstView.HeightRequest),
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.RelativeToParent((parent) => { return parent.Height - FirstView.HeightRequest - LastView.HeightRequest; })
                );

                relativeContainerLayout.Children.Add(
                    LastView,
                    null,
                    Constraint.RelativeToParent((parent) => { return parent.Height - LastView.HeightRequest; }),
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.Constant(LastView.HeightRequest)
                );
            }

            Content = relativeContainerLayout;
        }

        // initializes ContentView or BaseView if it is passed as parameter and is called first (FirstView) or last (LastView)  
        private void InitializeEdgedView(ref Xamarin.Forms.ContentView edgedView)
        {
            // With no edge view assigned, a zero-size placeholder keeps the container layout the
            // same; a BaseView edge view joins Subviews for lifecycle calls, and any other
            // ContentView is only placed.
            if (edgedView == null)
            {
                edgedView = new Xamarin.Forms.ContentView
                {
                    WidthRequest = 0,
                    HeightRequest = 0,
                };
            }
            else if (edgedView is BaseView edgedCustomView)
            {
                Subviews.Add(edgedCustomView);
            }
        }


        /// <summary>
        /// Pairs a child view with its share of the available length along Orientation.
        /// </summary>
        protected struct PropotionalView
        {
            public TView View;
            public float Proportion;
        }
    }
}
