/*
 * List cell for one location: a name label and a details image above a separator, laid out in a
 * two-column, two-row grid whose background follows the row model's CellBackgroundColor. The
 * Initialize, BuildLayout, ApplyStyles, AddBindings and RemoveBindings overrides each extend the
 * base step, and bindings are removed in the reverse order of adding.
 */
using Common.Resources;
using Common.UI.Extensions;
using Common.UI.ViewModels.SelectLocation;
using Common.ViewModels;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace Common.UI.Views.HostName.SelectLocation
{
	public class SelectLocationCell : CustomControls.BaseCell
	{
		CustomControls.ExtendedLabel _locationNameLabel;
		Image _detailsImage;
		Grid _contentGrid;
		CustomControls.SeparatorView _separatorView;
		/// <summary>
		/// Image sizes are device-dependent, each chosen by OnDevice from two values.
		/// </summary>
		float _detailsImageWidth = OnDevice(30.0f, 45.0f);
		float _detailsImageHeight = OnDevice(10.0f, 15.0f);

		public SelectLocationCell() : base(null)
		{
		}

		/// <summary>
		/// Creates every control before calling base.Initialize, since the other overrides here
		/// dereference these fields.
		/// </summary>
		protected override void Initialize()
		{
            _locationNameLabel = new CustomControls.ExtendedLabel
			{
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness
				{
					Left = AppResources.Constants.HorizontalPadding
				}
			};

			_detailsImage = new Image
            {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = _detailsImageWidth,
				WidthRequest = _detailsImageHeight
			};

			// The second column is 1.5 times the image width, e.g. 30 gives 45; the second row is
			// exactly the separator height.
			_contentGrid = new Grid
			{
				ColumnSpacing = 0,
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition {Width = new GridLength(_detailsImageWidth * 1.5, GridUnitType.Absolute) }
				},
				RowSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition {Height = new GridLength(CustomControls.SeparatorView.DefaultHeight, GridUnitType.Absolute) }
				}
			};

            _separatorView = new CustomControls.SeparatorView();
			base.Initialize();
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// The label takes column 0, row 0; the image column 1, row 0; the separator spans both
			// columns in row 1.
			_contentGrid.Children.Add(_locationNameLabel);
			_contentGrid.Children.Add(_detailsImage, 1, 0);
			_contentGrid.Children.Add(_separatorView, 0, 2, 1, 2);

			View = _contentGrid;
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();
			_locationNameLabel.SetStyle(AppResources.Styles.SelectItemLabel);
		}

		protected override void AddBindings()
		{
			base.AddBindings();
			_locationNameLabel.SetBinding(Label.TextProperty, nameof(SelectLocationItemViewModel.Name));

			// The grid background, not the label, carries the current-location highlight across
			// the whole row.
			_contentGrid.SetBinding(VisualElement.BackgroundColorProperty, nameof(SelectLocationItemViewModel.CellBackgroundColor));
			_detailsImage.SetBinding(Image.SourceProperty, nameof(SelectLocationItemViewModel.DetailsArrow));
		}

		protected override void RemoveBindings()
		{
			_detailsImage.RemoveBinding(Image.SourceProperty);
            _contentGrid.RemoveBinding(VisualElement.BackgroundColorProperty);
			_locationNameLabel.RemoveBinding(Label.TextProperty);

			base.RemoveBindings();
		}
	}
}
