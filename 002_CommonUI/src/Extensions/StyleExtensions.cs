/*
 * Copies values from the app's style records onto standard and custom Xamarin.Forms controls. Each
 * SetStyle overload assigns colors first, then the font through FontExtensions.SetFont, then
 * optional sizing. Size requests apply only when positive, and button border width and corner
 * radius only when above -1, so those values leave the control's own setting in place. On Android,
 * entries, editors and date pickers can get a transparent background; the entry then moves the
 * style color into its custom shape.
 */
using Common.Helpers;
using Common.Resources;
using Common.UI.CustomControls;

using Xamarin.Forms;

namespace Common.UI.Extensions
{
	public static class StyleExtensions
	{
		public static void SetStyle(this Span span, AppResources.DefaultStyle style)
		{
			span.TextColor = style.Text;
			span.BackgroundColor = style.Background;

			span.SetFont(style);
		}


		public static void SetStyle(this Button button, AppResources.ButtonStyle style)
		{
			button.BackgroundColor = style.Background;
			button.TextColor = style.Text;
			button.BorderColor = style.BorderColor;

			button.SetFont(style);

			if (style.WidthRequest > 0)
			{
				button.WidthRequest = style.WidthRequest;
			}

			if (style.HeightRequest > 0)
			{
				button.HeightRequest = style.HeightRequest;
			}

			if (style.BorderWidth > -1)
			{
				button.BorderWidth = style.BorderWidth;
			}

			if (style.CornerRadius > -1)
			{
				button.CornerRadius = style.CornerRadius;
			}

			// An empty ImagePath leaves the button image as it is.
			if (style.ImagePath != string.Empty)
			{
				button.Image = new FileImageSource { File = ImageSourceHelper.GetImagePath(style.ImagePath, "") };
			}
		}

		public static void SetStyle(this Label label, AppResources.LabelStyle style)
		{
			label.BackgroundColor = style.Background;
			label.TextColor = style.Text;

			label.SetFont(style);

			if (style.WidthRequest > 0)
			{
				label.WidthRequest = style.WidthRequest;
			}

			if (style.HeightRequest > 0)
			{
				label.HeightRequest = style.HeightRequest;
			}
		}


		public static void SetStyle(this ExtendedEntry entry, AppResources.LabelStyle style)
		{
			// On Android with a custom shape, the view background stays transparent and the fill
			// color is carried by AndroidShapeColor instead.
			if (Device.RuntimePlatform == Device.Android && entry.UseAndroidCustomShape)
			{
				entry.BackgroundColor = Color.Transparent;
				entry.AndroidShapeColor = style.Background;
			}
			else
			{
				entry.BackgroundColor = style.Background;
			}
			entry.BorderColor = style.BorderColor;
			entry.TextColor = style.Text;
			entry.PlaceholderColor = style.PlaceHolderColor;
			// Font is set from GetFont here, and SetFont below also sets family, size and
			// attributes through the IFontElement properties.
			entry.Font = style.Font.GetFont(style.FontSize);

			entry.SetFont(style);

			if (style.WidthRequest > 0)
			{
				entry.WidthRequest = style.WidthRequest;
			}

			if (style.HeightRequest > 0)
			{
				entry.HeightRequest = style.HeightRequest;
			}
		}

		public static void SetStyle(this ExtendedEditor editor, AppResources.LabelStyle style)
		{
			// Unlike the entry, no shape color is set; on Android with a custom shape the
			// background simply becomes transparent.
			editor.BackgroundColor = editor.UseAndroidCustomShape && Device.RuntimePlatform == Device.Android
				? Color.Transparent : style.Background;
			editor.BorderColor = style.BorderColor;
			editor.TextColor = style.Text;
			editor.PlaceholderColor = style.PlaceHolderColor;
			editor.Font = style.Font.GetFont(style.FontSize);

			editor.SetFont(style);

			if (style.WidthRequest > 0)
			{
				editor.WidthRequest = style.WidthRequest;
			}

			if (style.HeightRequest > 0)
			{
				editor.HeightRequest = style.HeightRequest;
			}
		}

		public static void SetStyle(this ExtendedDatePicker picker, AppResources.LabelStyle style)
		{
			picker.TextColor = style.Text;
			// The date picker background is transparent on every Android device, whatever its
			// custom-shape setting.
			picker.BackgroundColor = Device.RuntimePlatform == Device.Android ? Color.Transparent : style.Background;
			picker.BorderColor = style.BorderColor;
			picker.SetFont(style);
		}

		public static void SetStyle(this ExtendedPicker picker, AppResources.PickerStyle style)
		{
			picker.BackgroundColor = style.Background;
			picker.TitleColor = style.Text;
			picker.DisableTitleColor = style.DisableTextColor;
			// TitleFont uses the same halved size that SetFont applies to the picker text.
			picker.TitleFont = style.Font.GetFont(style.FontSize);
			picker.BorderColor = style.BorderColor;
			picker.SetFont(style);

			if (style.WidthRequest > 0)
			{
				picker.WidthRequest = style.WidthRequest;
			}

			if (style.HeightRequest > 0)
			{
				picker.HeightRequest = style.HeightRequest;
			}
		}


		public static void SetStyle(this ExtendedSearchBar searchBar, AppResources.SearchBarStyle style)
		{
			searchBar.TextColor = style.Text;
			searchBar.BackgroundColor = style.Background;
			searchBar.BorderColor = style.BorderColor;
			// Unlike the other overloads, corner radius and height are assigned without the
			// positive or above -1 checks.
			searchBar.CornerRadius = style.CornerRadius;
			searchBar.HeightRequest = style.HeightRequest;
			searchBar.Placeholder = style.Placeholder;
			searchBar.PlaceholderColor = style.PlaceHolderColor;
			searchBar.LayoutBackgroundColor = style.LayoutBackground;
			searchBar.CancelButtonColor = style.CancelButton;
			searchBar.SetFont(style);
			searchBar.Margin = style.Margin;
		}
	}
}
