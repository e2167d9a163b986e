/*
 * Drives a paged release-notes screen: ReleaseNotes holds the pages, Position the current page,
 * and the prev and next commands move Position only while the matching button visibility allows
 * it. The setters re-raise the derived PageCount and visibility properties so bound buttons
 * refresh. Save records the current version, then either goes back or, on a stack of two pages or
 * fewer with no session, opens the login page and clears the navigation stack.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure;
using Common.Resources.Multilingual;
using Common.ViewModels;

namespace Common.UI.ViewModels.ReleaseNotes
{
	public abstract class BaseReleaseNotesViewModel : BasePageViewModel
    {
        private IList<ReleaseNotesItemViewModel> _releaseNotes;
        private ICommand _prevCommand;
        private ICommand _nextCommand;
        private int _position;

        public IList<ReleaseNotesItemViewModel> ReleaseNotes
        {
            get => _releaseNotes;
            set
            {
                _releaseNotes = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(PageCount));
                OnPropertyChanged(nameof(IsPrevButtonVisible));
                OnPropertyChanged(nameof(IsNextButtonVisible));
            }
        }

        /// <summary>
        /// Zero when no list is set.
        /// </summary>
        public int PageCount => ReleaseNotes?.Count ?? 0;

        public int Position
        {
            get => _position;
            set
            {
                _position = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsPrevButtonVisible));
                OnPropertyChanged(nameof(IsNextButtonVisible));
            }
        }

        public bool IsPrevButtonVisible => Position > 0;

        /// <summary>
        /// With three pages, positions 0 and 1 show Next and position 2 does not; with a null or
        /// empty list the bound is -1, so Next stays hidden.
        /// </summary>
        public bool IsNextButtonVisible => Position < (ReleaseNotes?.Count ?? 0) - 1;

        /// <summary>
        /// Created once on first access; the visibility check keeps Position within 0 to
        /// PageCount-1.
        /// </summary>
        public ICommand PrevCommand => _prevCommand ??
            (_prevCommand = new ThreadSafeCommand(() =>
            {
                if (IsPrevButtonVisible)
                {
                    Position--;
                }
            }));

        public ICommand NextCommand => _nextCommand ??
            (_nextCommand = new ThreadSafeCommand(() =>
            {
                if (IsNextButtonVisible)
                {
                    Position++;
                }
            }));

        protected BaseReleaseNotesViewModel()
        {
            PageTitle = CommonLabels.ReleaseNotesPageTitle;
        }

        public override Task Save(object arg)
        {
            VersionInfo.SaveCurrentVersion();
            if (Services.Nav.Instance.NavigationStack.Count > 2 || Api.Abstract.BaseApiService.HasSession)
            {
                Back();
            }
            else
            {
                // Runs on a worker thread without being awaited, so Save returns at once; the
                // login page is pushed before RemoveAll(false) is called.
                _ = Task.Run(async () =>
                {
                    await BaseApp.PushCommonPage(CommonPageIndex.Login).ConfigureAwait(false);
                    await Services.Nav.Instance.RemoveAll(false).ConfigureAwait(false);
                });
            }

            return base.Save(arg);
        }

        /// <summary>
        /// Builds the resource name from the index, e.g. 2 gives "release_notes_2".
        /// </summary>
        protected ImageSource GetImage(int index) => ImageSourceHelper.GetImageSource($"release_notes_{index}", nameof(ReleaseNotes));
    }
}
