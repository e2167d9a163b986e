/*
 * Renders a list cell for a TextItemViewModel. The cell is one label showing the item's text, with
 * a horizontal separator above and below it, at a device-scaled fixed height. Bindings are
 * attached and detached in matching pairs, and the label's opacity follows the item's enabled
 * state.
 */
using Xamarin.Forms;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Views;
using NordaTia.CustomControls;
using NordaTia.Resources;
using NordaTia.ViewModels.MyTime;

namespace NordaTia.Views.MyTime
{
	public class TextCell : BaseCell<TextItemViewModel>
	{
		private Label _textLabel;

		protected override void Initialize()
		{
			base.Initialize();

			// Created here because BuildLayout places this field in the grid's middle row, so it
			// must already exist when BuildLayout runs.
			_textLabel = new ExtendedLabel
			{
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                Style = AppResources.Styles.Labels.Black15
			};
        }

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// The grid's HeightRequest copies this value, so the cell and its content share one
			// height.
			Height = DeviceExtensions.DeviceValue(60);

			View = new Grid
			{
				HeightRequest = Height,
				BackgroundColor = Color.White,
				RowSpacing = 0,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				},
				Children =
				{
					{ new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 0 },
					{ _textLabel, 0, 1 },
					{ new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 2}
				}
			};
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			_textLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Text));
			_textLabel.SetBinding(Label.OpacityProperty, nameof(ViewModel.IsEnabled),
				converter: new DisableOpacityConverter());
		}

		protected override void RemoveBindings()
		{
			base.RemoveBindings();

			// Each binding set in AddBindings is removed here, so any new binding added there
			// needs a matching removal.
			_textLabel.RemoveBinding(Label.TextProperty);
			_textLabel.RemoveBinding(Label.OpacityProperty);
		}
	}
}
