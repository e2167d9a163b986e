/*
 * Records when a page's state was saved and, on restore or app resume, either restores that state
 * or, after more than 15 minutes, sets the view model's CallStateRestorationHandler flag instead.
 * Derived pages supply SaveStateImpl and RestoreStateImpl. SaveState stamps the time on the state
 * and in _saveStateTime, which OnAppResume compares against.
 */
using System;
using Common.Infrastructure.PageRestore.Interfaces;
using NordaTia.ViewModels.Availability;

namespace NordaTia.Pages.Availability
{
    public class AvailabilityPageState
    {
        public DateTime SaveStateTime { get; set; }
    }

    public abstract class BaseAvailabilityPage<TViewModel, TState> : BaseNavigationPage<TViewModel>, IRestorablePage<TState>
        where TViewModel : BaseAvailabilityViewModel, new()
        where TState : AvailabilityPageState
    {
        private const double ReloadDataThresholdMinutes = 15;

        /// <summary>
        /// Stays DateTime.MinValue until SaveState runs, so a resume before any save always counts
        /// as stale.
        /// </summary>
        private DateTime _saveStateTime;

        protected BaseAvailabilityPage() : base(true) { }

        protected abstract void RestoreStateImpl(TState state);

        protected abstract TState SaveStateImpl();

        public virtual TState SaveState()
        {
            var state = SaveStateImpl();
            _saveStateTime = DateTime.Now;
            state.SaveStateTime = _saveStateTime;
            return state;
        }

        public void RestoreState(TState state)
        {
            // Example: a state saved at 10:00 and restored at 10:16 is 16 minutes old, so the flag
            // is set and RestoreStateImpl is skipped; at 10:10 the state is restored.
            if (DateTime.Now - state.SaveStateTime > TimeSpan.FromMinutes(ReloadDataThresholdMinutes))
            {
                ViewModel.CallStateRestorationHandler = true;
            }
            else
            {
                RestoreStateImpl(state);
            }
        }

        protected override void OnAppResume()
        {
            if (DateTime.Now - _saveStateTime > TimeSpan.FromMinutes(ReloadDataThresholdMinutes))
            {
                ViewModel.CallStateRestorationHandler = true;
            }
            base.OnAppResume();
        }
    }
}
