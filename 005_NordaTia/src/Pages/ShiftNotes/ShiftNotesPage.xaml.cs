/*
 * Shows the shift notes for one date as a full-screen, pull-to-refresh list whose items, refresh
 * command and refreshing flag are bound to ShiftNotesViewModel. The page's only inputs are a date
 * and a my-shift flag. They reach the view model either through the second constructor or through
 * RestoreState, and SaveState captures exactly those two values. The notes themselves are not
 * saved: OnAppearing asks the view model to populate again each time the page is shown.
 */
using System;
using Common.Infrastructure.PageRestore.Interfaces;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.ShiftNotes;
using NordaTia.Views.ShiftNotes;
using Xamarin.Forms;

namespace NordaTia.Pages.ShiftNotes
{
    public class ShiftNotesPage : BaseNavigationPage<ShiftNotesViewModel>, IRestorablePage<ShiftNotesPage.State>
    {
        private ShiftNotesListView _listView;
        
        public ShiftNotesPage() : base(true, false, false, true)
        {
        }

        /// <summary>
        /// Sets the date and flag before the page is shown, so the PopulateData call in OnAppearing
        /// already works on them.
        /// </summary>
        public ShiftNotesPage(DateTime date, bool isMyShift) : base(true, false, false, true)
        {
            ViewModel.PopulateDate = date;
            ViewModel.IsMyShift = isMyShift;
        }

        public State SaveState()
        {
            return new State
            {
                Date = ViewModel.PopulateDate,
                IsMyShift = ViewModel.IsMyShift
            };
        }

        public void RestoreState(State state)
        {
            ViewModel.PopulateDate = state.Date;
            ViewModel.IsMyShift = state.IsMyShift;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Created here because AddBindings, RemoveBindings and BuildLayout all dereference
            // _listView and would throw if it were still null. The template selector picks a cell
            // template per item, and HasUnevenRows lets each row take its own height.
            _listView = new ShiftNotesListView()
            {
                ItemTemplate = new ShiftNotesListView.ShiftNotesDataTemplateSelector(), 
                IsPullToRefreshEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = -1,
                HasUnevenRows = true,
                IsGroupingEnabled = false,
            };
            
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            
            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ShiftNotesDatesSource));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(ViewModel.RefreshShiftNotesCommand));
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            // Clears the same three properties that AddBindings set.
            _listView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);
            _listView.RemoveBinding(ListView.RefreshCommandProperty);
            _listView.RemoveBinding(ListView.IsRefreshingProperty);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.PopulateData();
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            RootRelativeLayout.Children.Add(_listView,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height));
        }

        /// <summary>
        /// Holds only the date and flag; the note list is rebuilt from them on the next appearance.
        /// </summary>
        public class State
        {
            public DateTime Date { get; set; }
            public bool IsMyShift { get; set; }
        }
    }
}
