/*
 * Base page for detail content that limits its view model to DetailPageViewModel and passes all
 * five layout flags unchanged to BasePage.
 */
using Common.ViewModels;

using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
	public class DetailPage<T> : BasePage<T> where T : ViewModels.Master.DetailPageViewModel, new()
	{
		/// <summary>
		/// Re-exposes the base view model publicly, typed as T.
		/// </summary>
		public new T ViewModel => base.ViewModel;

		public DetailPage(bool hasNavigationBar = true, bool hasFooterBar = false, bool adjustNothing = false, bool hasLoadingIndicator = true, bool hasGradient = false) : base(hasNavigationBar, hasFooterBar, adjustNothing, hasLoadingIndicator, hasGradient)
		{
		}
	}
}
