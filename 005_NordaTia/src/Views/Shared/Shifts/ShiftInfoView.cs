/*
 * Lists rows of shift information inside a white rounded frame and keeps their captions aligned.
 * The generic base builds one TItemView per entry of the view model's InfoItems and stays hidden
 * until that collection is bound and not null. ShiftInfoView adds a layout hook that widens every
 * caption to the widest one seen.
 */
using System;
using System.Linq;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Views;
using NordaTia.Resources;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.Views.Shared.Shifts
{
    [Obsolete("Use NordaTia.Views.MyShiftsWorked.ShiftInfoView instead: it's more flexible and doesn't use ModeledBaseView")]
    public class ShiftInfoView : ShiftInfoViewGeneric<ShiftInfoItemView, ShiftInfoViewModel, ShiftInfoItemViewModel>
    {
        /// <summary>
        /// Largest caption width seen so far; it only grows, so captions never shrink back when
        /// narrower rows are laid out.
        /// </summary>
        private double _maxLabelWidth;

		public override void AddBindings()
        {
            base.AddBindings();
            InfoList.LayoutChanged += AlignInfoLabels;
        }

		public override void RemoveBindings()
        {
            InfoList.LayoutChanged -= AlignInfoLabels;

            base.RemoveBindings();
        }

        private void AlignInfoLabels(object sender, EventArgs args)
        {
            var itemViews = InfoList.Children.OfType<ShiftInfoItemView>().ToList();

            // DefaultIfEmpty makes an empty list yield 0 instead of throwing in Max; 0, or the -1
            // of labels not yet laid out, fails the check below, so nothing changes.
            var maxLabelWidth = itemViews.Select(v => v.LabelWidth).DefaultIfEmpty().Max();
            if (maxLabelWidth > 0)
            {
                _maxLabelWidth = Math.Max(_maxLabelWidth, maxLabelWidth);
                // Example: widths 80, 120 and -1 give 120, and the first and third labels get
                // WidthRequest 120. Labels already at the maximum are skipped, so no further
                // writes happen once every label reports it.
                itemViews.ForEach(v => { if (v.LabelWidth < _maxLabelWidth) v.LabelWidth = _maxLabelWidth; });
			}
        }
    }

    [Obsolete("Use NordaTia.Views.MyShiftsWorked.ShiftInfoView instead: it's more flexible and doesn't use ModeledBaseView")]
    public class ShiftInfoViewGeneric<TItemView, TViewModel, TItemViewModel> : ModeledBaseView<TViewModel> 
        where TItemView : BaseView, new()
        where TViewModel : BaseShiftInfoViewModel<TItemViewModel>, new()
    {
        protected StackLayout InfoList;
        public override void Initialize()
        {
            base.Initialize();

            // Hidden until the InfoItems binding in AddBindings reports a non-null collection.
            IsVisible = false;
            InfoList = new TemplatedStackLayout(item => new TItemView()) { Spacing = 0 };
		}

        public override void BuildLayout()
        {
            base.BuildLayout();
			Content = new ExtendedFrame { BackgroundColor = Color.White, Padding = AppResources.Constants.FramePadding, CornerRadius = AppResources.Constants.FrameCornerRadius, Content = InfoList };
        }

        public override void AddBindings()
        {
            base.AddBindings();

            InfoList.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(ViewModel.InfoItems));
            this.SetBinding(IsVisibleProperty, nameof(ViewModel.InfoItems), converter: new NotNullVisibilityConverter());
		}

        public override void RemoveBindings()
        {
            RemoveBinding(IsVisibleProperty);
		    InfoList.RemoveBinding(TemplatedStackLayout.ItemsSourceProperty);

            base.RemoveBindings();
        }
    }
}
