/*
 * Data for one release-notes page; the warning is shown only when its text is non-empty.
 */
using Common.ViewModels;
using Xamarin.Forms;

namespace Common.UI.ViewModels.ReleaseNotes
{
	public class ReleaseNotesItemViewModel : BaseViewModel
	{
        public string Title { get; set; }

        public string Description { get; set; }

        public ImageSource Image { get; set; }

        public string Warning { get; set; }

		public bool IsWarningVisible => !string.IsNullOrEmpty(Warning);
	}
}
