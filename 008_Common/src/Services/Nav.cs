/*
 * Wraps a Xamarin.Forms INavigation so that pushes, pops and modal pushes go through Navigate.
 * Navigate skips a call made while another is still running, builds the new page on the caller's
 * thread and runs the navigation step on the main thread. It then reports the shown page's title
 * to AnalyticsService as a screen view. Each Navigate call sets the static IsNavigatingBack flag.
 * The page removal helpers bypass Navigate and edit the stack directly on the main thread.
 */
using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace Common.Services
{
	public class Nav
	{
		public static bool IsNavigatingBack;

		public static Nav Instance => IoC.Container.Resolve<Nav>();

		private INavigation _navigation;

		private bool NavigationIsRunning;

		private Func<Page> LastCreatePageAction;

		public IReadOnlyList<Page> NavigationStack => _navigation.NavigationStack;

		public Nav(INavigation navigation)
		{
			_navigation = navigation;
		}

		public async Task Pop(Func<Task> action = null)
		{
			// No page factory, so Navigate treats this as going back; the action, if any, runs after
			// the pop.
			await Navigate(async page =>
			{
				await _navigation.PopAsync().ConfigureAwait(false);
				if (action != null)
					await action().ConfigureAwait(false);
			}).ConfigureAwait(false);
		}

		public async Task Pop(bool animate)
		{
			var action = _navigation.PopAsync(animate);
			await Navigate(page => action).ConfigureAwait(false);
		}

		public async Task Push(Func<Page> pageAction, Func<Page, Task> action = null, bool tryPush = true)
		{
			await Navigate(async (page) =>
			{
				if (action != null)
					await action(page).ConfigureAwait(false);

				// Skips the push if the factory returned a page that is already on the stack; the
				// action still runs on that page first.
				if (tryPush && !NavigationStack.Contains(page))
					await _navigation.PushAsync(page).ConfigureAwait(false);

			}, pageAction).ConfigureAwait(false);
		}

		public static async Task PushModal(Func<Page> pageAction)
		{
			var nav = Instance;
			await nav.Navigate(page => nav._navigation.PushModalAsync(page), pageAction).ConfigureAwait(false);
		}

		public void InsertPageBefore(Page page, Page before)
		{
			Device.BeginInvokeOnMainThread(() =>
				{
					_navigation.InsertPageBefore(page, before);
				});
		}

		public async Task RemovePenultimate(int count = 1)
		{
			await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => {
			while (count-- > 0 && NavigationStack.Count > 1)
			{
				_navigation.RemovePage(NavigationStack[NavigationStack.Count - 2]);
			}
		}).ConfigureAwait(false);
		}

		public async Task RemoveAll(bool removeRootPage)
		{
			// Example: for stack A,B,C,D, removeRootPage false gives count 2 and leaves A,D; true
			// gives count 3 and leaves only D.
			var count = NavigationStack.Count - (removeRootPage ? 1 : 2);
			if(count > 0)
			await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => {
				while (count-- > 0)
				{
					_navigation.RemovePage(NavigationStack[NavigationStack.Count - 2]);
				}
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns false at once if an earlier call has not finished. A call without a page factory
		/// counts as going back, and for it the analytics title comes from the page left on top of
		/// the stack.
		/// </summary>
		private async Task<bool> Navigate(Func<Page, Task> action, Func<Page> pageAction = null)
		{
			if (NavigationIsRunning)
			{
				return false;
			}

			NavigationIsRunning = true;
			LastCreatePageAction = pageAction;

			IsNavigatingBack = pageAction == null;
			var page = pageAction?.Invoke();

			await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
			{
				await action.Invoke(page).ConfigureAwait(false);
			}).ConfigureAwait(false);

			GC.Collect();
			NavigationIsRunning = false;

			page = page ?? NavigationStack.Last();

			AnalyticsService.Instance.TrackScreen(page.Title);

			return true;
		}
	}
}
