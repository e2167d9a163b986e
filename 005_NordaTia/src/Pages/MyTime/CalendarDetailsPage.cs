/*
 * Multi-select calendar details list whose rows are chosen by a template selector and sized by
 * their content.
 */
using NordaTia.ViewModels;
using NordaTia.ViewModels.MyTime.Calendar;
using NordaTia.Views;
using NordaTia.Views.MyTime.CalendarDetails;
using Xamarin.Forms;

namespace NordaTia.Pages.MyTime
{
    public class CalendarDetailsPage : MultiSelectPage<CalendarDetailsViewModel>
    {
        public CalendarDetailsPage() : base()
        {
        }

        public void RestoreState(PageState state)
        {
            // Selection and change flag are set before Restore runs.
            ViewModel.SelectedItems = state.SelectedItems;
            ViewModel.HasChanges = state.HasChanges;
            ViewModel.Restore();
        }

        protected override void Initialize()
        {
            base.Initialize();

            ListView.ItemTemplate = new CalendarDetailsTemplateSelector();
            ListView.HasUnevenRows = true;
            // A row height of -1, together with HasUnevenRows, lets each row size itself to its
            // content.
            ListView.RowHeight = -1;
        }
    }
}
