/*
 * Host-name entry page on BaseLoginPage with a HostNameForm body and a NoteFooter. It shows the
 * view model's logo and hands the form's view model to the page view model so both share it. For a
 * given orientation it rebuilds the layout with a fresh, initially transparent form and the values
 * 20 and 10.
 */
using Common.Enums;
using Common.UI.ViewModels.HostName;
using Common.UI.Views.HostName;
using Xamarin.Forms;
using Common.Resources;
using Common.ViewModels;

namespace Common.UI.Pages.HostName
{
	public class HostNamePage<T> : BaseLoginPage<T, HostNameForm, NoteFooter> where T : HostNameViewModel, new()
	{
        #region -- Overrides --

        protected override void Initialize()
        {
			base.Initialize();
			LogoImage.Source = ViewModel.LogoImage;
		}

		protected override void SetContext()
		{
			base.SetContext();
			ViewModel.HostNameFormViewModel = FormView.ViewModel;
        }

        protected override void RebuildLayout(PageOrientation orientation)
        {
			RebuildLayout(orientation, 20, 10, new HostNameForm(true)
			{
				Opacity = 0
			});
        }

		#endregion

		public HostNamePage() : base(false)
		{

		}
	}
}
