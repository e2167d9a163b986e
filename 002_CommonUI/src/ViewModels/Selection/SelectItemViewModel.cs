/*
 * Selectable list row with an id, text and status text; setting IsSelected also notifies
 * IsSelectedImage, which is null when unselected and otherwise a selection image whose variant
 * depends on read-only mode.
 */
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.ViewModels;
using Xamarin.Forms;

namespace Common.UI.ViewModels.Selection
{
	public class SelectItemViewModel : BaseViewModel, ISelectableViewModel
	{
		bool _isSelected;

        public long Id { get; }
        public string Text { get; }
		public string CheckStatusText { get; }

        public bool IsSelected
		{
			get => _isSelected;
			set
			{
				SetProperty(ref _isSelected, value);
				OnPropertyChanged(nameof(IsSelectedImage));
			}
		}

		/// <summary>
		/// Reads read-only mode on each get, so a mode change shows only after IsSelected notifies
		/// again.
		/// </summary>
		public ImageSource IsSelectedImage => IsSelected
			? BaseAppSettings.Instance.IsReadOnlyMode ? ImageSourceHelper.GetImageSource("selection_active_disabled", "")
													  : ImageSourceHelper.GetImageSource("selection_active", "")
			: null;

		public bool IsUsePermissions = true;

		public SelectItemViewModel(long id, string text, string checkStatusText = "")
        {
			Text = text;
            Id = id;
			CheckStatusText = checkStatusText;
        }
	}
}
