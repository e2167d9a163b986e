/*
 * Row model for one location; the row whose Id equals the current location key in app settings
 * gets the list selection background, and the others stay transparent.
 */
using Common.Helpers;
using Common.Resources;
using Xamarin.Forms;

namespace Common.UI.ViewModels.SelectLocation
{
	public class SelectLocationItemViewModel : BaseCellViewModel
	{
		public long Id { get; set; }
		public string Name { get; set; }

		public ImageSource DetailsArrow => ImageSourceHelper.GetImageSource("location_details_icon", nameof(SelectLocation));
		public Color CellBackgroundColor => IsCurrentLocation
							? AppResources.Colors.ListViewSelectionBackground
							: Color.Transparent;

		public bool IsCurrentLocation => BaseAppSettings.Instance.CurrentLocation.Key == Id;
	}
}
