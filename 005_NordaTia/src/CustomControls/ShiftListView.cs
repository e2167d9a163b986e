/*
 * A grouped list of shifts whose group headers and rows are picked by two template selectors. Each
 * group gets a header cell by which of date and location it shows. Each row gets either a shift
 * cell or a blank filler cell. The list sets RowHeight to -1 and turns on grouping, and it is
 * itself left out of the accessibility tree.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.Shared.Shifts;
using NordaTia.Views.MySchedule;
using NordaTia.Views.Shared;
using NordaTia.Views.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.CustomControls
{
    public class ShiftListView : ExtendedListView
    {
        public ShiftListView() : base(DeviceExtensions.OnPlatform(ListViewCachingStrategy.RecycleElement,
            ListViewCachingStrategy.RetainElement, ListViewCachingStrategy.RetainElement), false)
        {
            RowHeight = -1;
            IsGroupingEnabled = true;
            AutomationProperties.SetIsInAccessibleTree(this, false);
        }

        public class ShiftGroupDataTemplateSelector : DataTemplateSelector
        {
            private readonly DataTemplate _locationGroupTemplate;

            private readonly DataTemplate _dateGroupTemplate;

            private readonly DataTemplate _fullGroupTemplate;

            public ShiftGroupDataTemplateSelector()
            {
                _locationGroupTemplate = new DataTemplate(typeof(LocationHeaderCell));
                _dateGroupTemplate = new DataTemplate(typeof(DateHeaderCell));
                _fullGroupTemplate = new DataTemplate(typeof(FullHeaderCell));
            }

            /// <summary>
            /// Header choice: any group that isn't a ShiftGroupViewModel, or has no visible date,
            /// gets the location header. With the date visible, it gets the full header if the
            /// location is also visible and the date header if not. All three templates are built
            /// once and reused.
            /// </summary>
            protected override DataTemplate OnSelectTemplate(object group, BindableObject container)
            {
                var result = _locationGroupTemplate;
                
                if (group is ShiftGroupViewModel shiftGroup && shiftGroup.IsDateVisible)
                {
                    result = shiftGroup.IsLocationVisible ? _fullGroupTemplate : _dateGroupTemplate;
                }

                return result;
            }
        }

        public class ShiftDataTemplateSelector<TShiftItemCell, TShiftItemViewModel> : DataTemplateSelector
            where TShiftItemCell : ShiftItemCellGeneric<TShiftItemViewModel>
            where TShiftItemViewModel : BaseShiftItemViewModel
        {
            private readonly DataTemplate _shiftItemTemplate;

            private readonly DataTemplate _emptyItemTemplate;

            public ShiftDataTemplateSelector()
            {
                _shiftItemTemplate = new DataTemplate(typeof(TShiftItemCell));
                _emptyItemTemplate = new DataTemplate(typeof(EmptyCell));
            }

            protected override DataTemplate OnSelectTemplate(object group, BindableObject container)
            {
                // An Id of -1 marks a placeholder row that gets the empty cell. When Model is
                // null, Model?.Id is null and null != -1 is true, so that item still gets the
                // shift cell. Items of any other type get the empty cell.
                if (group is TShiftItemViewModel shiftItemViewModel && shiftItemViewModel.Model?.Id != -1)
                {
                    return _shiftItemTemplate;
                }

                return _emptyItemTemplate;
            }
        }
    }
}
