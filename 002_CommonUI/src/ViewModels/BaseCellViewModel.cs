/*
 * Cell view model base whose members are excluded from AutoMapper mapping by IgnoreMap.
 * SetRequestedHeight always stores the height and, only when asked to reload the row, passes it to
 * OnRequestedHeightChanged on the main thread.
 */
using AutoMapper;
using Common.Enums;
using Common.Infrastructure;
using Common.ViewModels;
using System;
using Xamarin.Forms;

namespace Common.UI.ViewModels
{
	public class BaseCellViewModel : BaseViewModel
	{
		[IgnoreMap]
		public double RequestedHeight { get; private set; }
		[IgnoreMap]
		public Action<double> OnRequestedHeightChanged { get; set; }
		[IgnoreMap]
		public bool UseSelectionStyle { get; set; }

		public BaseCellViewModel()
		{
			RequestedHeight = -2;
			UseSelectionStyle = false;
		}

		public void SetRequestedHeight(double height, bool withReloadingRow = false)
		{
			RequestedHeight = height;
			if (withReloadingRow)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					OnRequestedHeightChanged?.Invoke(height);
				});
			}
		}
	}
}
