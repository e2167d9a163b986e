/*
 * Weekday picker for notification settings. It builds seven day items, starting on the day after
 * AdditionalProperty and wrapping from Saturday to Sunday. Items are checked from SelectedItems
 * ids or from NotificationSettingsViewModel.NotificationDays. Saving writes the checked days back
 * to that static property and leaves the page. Back asks for confirmation only when HasChanges is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.NotificationSettings;

[AnalyticsPage("NotificationDays")]
public class SelectDaysViewModel : MultiSelectViewModel
{
	private MessageCenterService MessageCenterService { get; } = IoC.Container.Resolve<MessageCenterService>();

	public SelectDaysViewModel()
	{
		PageTitle = Labels.NotificationDays;
	}

	public override Task Save(object arg)
	{
		// Each checked item's model is turned back into a DayOfWeek, and the resulting sequence
		// replaces the stored notification days.
		NotificationSettingsViewModel.NotificationDays = Items.Where(x => x.IsChecked).Select(x => (DayOfWeek)(x as DayItemViewModel).Model as DayOfWeek? ?? DayOfWeek.Sunday);
		base.Back();
		return base.Save(arg);
	}

	protected override Task PopulateDataAsync()
	{
		if (IsFirstLoad)
		{
			var days = new List<DayItemViewModel>();
			// With AdditionalProperty 6 (Saturday), 7 wraps to Sunday and the list runs Sunday to
			// Saturday. With 0 it runs Monday to Sunday.
			var dayValue = AdditionalProperty + 1;
			if (dayValue > (long)DayOfWeek.Saturday) dayValue = (long)DayOfWeek.Sunday;
			for (int i = 0; i < 7; i++)
			{
				days.Add(new DayItemViewModel { Model = (DayOfWeek)dayValue, CheckChangeCommand = this.CheckChangeCommand });
				dayValue++;
				// This wrap keeps every value within DayOfWeek's 0–6 range across all seven
				// passes.
				if (dayValue > (long)DayOfWeek.Saturday) dayValue = (long)DayOfWeek.Sunday;
			}
			// SelectedItems holds numeric day values, compared against each model's integer value.
			// Without it, the saved notification days are used.
			if (SelectedItems == null)
				days.ForEach(x => x.IsChecked = NotificationSettingsViewModel.NotificationDays.Contains((DayOfWeek)x.Model as DayOfWeek? ?? DayOfWeek.Sunday));
			else
				days.ForEach(x => x.IsChecked = SelectedItems.Contains((int)x.Model as int? ?? 0));

			Items = new List<CheckableItemViewModel>(days);
		}

		return Task.CompletedTask;
	}

	/// <summary>
	/// The user is asked only when HasChanges is set. Otherwise result stays true and the page
	/// closes directly.
	/// </summary>
	public override async void Back()
	{
		bool result = true;
		if (HasChanges)
			await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => result = await BaseApp.NavPage.DisplayAlert(Labels.UnsavedChangesTitle, Labels.UnsavedChangesText, CommonLabels.Yes, CommonLabels.No).ConfigureAwait(false)).ConfigureAwait(false);

		if (result) base.Back();
	}
}
