/*
 * Shows its children in a horizontal scroll strip that snaps one item to the centre and stays in
 * step with the bindable SelectedItemIndex. When a scroll ends, the nearest item is picked and the
 * index set; when the index changes, whether from a binding or from scrolling, that item is
 * scrolled to the centre. Cell sizes come from the view's width.
 */
using Common.UI.ViewModels.Selection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Common.Helpers;
using Common.UI.CustomControls;
using System;
using Common.Infrastructure.Extensions;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Common.UI.Views
{
    public class ScrollableCollectionView : BaseView
    {
        protected ExtendedScrollView ScrollView;

        protected StackLayout ScrollViewContent;

        protected double ScrollThreshold => Width / 3;
        /// <summary>
        /// With width 500 a cell is 400 wide, the gap 100 and the side padding 50, so item i sits
        /// in the centre exactly when ScrollX equals i × 500.
        /// </summary>
        protected virtual double CellWidth => Width * 0.8;
        protected virtual double CellSpacing => Width - CellWidth;
        public virtual double ContentPadding => CellSpacing / 2;


        public static readonly BindableProperty SelectedItemIndexProperty =
            BindingHelper.Create<ScrollableCollectionView, int>(nameof(SelectedItemIndex));

        public bool UseAnimation
        {
            get; set;
        }

        public int SelectedItemIndex
        {
            get { return (int)GetValue(SelectedItemIndexProperty); }
            set { SetValue(SelectedItemIndexProperty, value); }
        }

        public ScrollableCollectionView()
        {

        }

        public override void Initialize()
        {
            base.Initialize();

            ScrollViewContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            ScrollView = new ExtendedScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = ScrollViewContent
            };

            ScrollView.ScrollEnded += (sender, e) =>
            {
                var itemWidth = CellWidth + CellSpacing;
                // One cell plus one gap equals the view width, so ScrollX divided by it is the
                // fractional item index, and adding 0.51 rounds it, e.g. 740/500 = 1.48 gives 1
                // and 760/500 = 1.52 gives 2.
                var itemIndex = (int)(ScrollView.ScrollX / itemWidth + 0.51);

                // Setting an unchanged value raises no property change, so a scroll that ends on
                // the current item is re-centred directly.
                if (SelectedItemIndex == itemIndex)
                {
                    ScrollToIndex(itemIndex);
                }
                else
                {
                    SelectedItemIndex = itemIndex;
                }
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = ScrollView;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Spacing and padding depend on Width, so they are reset whenever a size is allocated.
            ScrollViewContent.Spacing = CellSpacing;
            ScrollViewContent.Padding = new Thickness(ContentPadding, 0);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == SelectedItemIndexProperty.PropertyName)
            {
                ScrollToIndex(SelectedItemIndex);
            }
        }
		
		private void ScrollToIndex(int index)
        {
            // An index outside the children is ignored; scrolling is posted to the
            // main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (index < 0 || index >= ScrollViewContent.Children.Count)
                    return;
                await ScrollView.ScrollToAsync(ScrollViewContent.Children[index], ScrollToPosition.Center, UseAnimation)
                    .ConfigureAwait(false);
            });
        }
    }
}
