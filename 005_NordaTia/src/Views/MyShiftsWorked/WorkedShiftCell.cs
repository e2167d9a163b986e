/*
 * Shows one worked shift as a swipeable row. In and out times are stacked in a fixed-width time
 * column, followed by a vertical separator, the position name, and an attention icon shown only
 * when IsAdjusted is true. The top separator is visible only for the row whose IsFirst is true,
 * while every row draws its bottom separator, so stacked rows show a single line between them.
 * Controls are created in Initialize, arranged in a 4-by-4 grid in BuildLayout, and bound and
 * unbound by nameof against WorkedShiftCellViewModel.
 */
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.Infrastructure.Extensions;
using Common.Resources;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyShiftsWorked;
using Xamarin.Forms;

using static Common.Infrastructure.Extensions.DeviceExtensions;
using NordaTia.Views.Shared;

namespace NordaTia.Views.MyShiftsWorked
{
   public class WorkedShiftCell : SwipeCell<WorkedShiftCellViewModel>
   {
      private SeparatorView _topSeparator;
      
      private Label _inTimeLabel;

      private Label _outTimeLabel;

      private Label _positionLabel;

      private Image _adjustedImage;
      
      protected override void Initialize()
      {
         base.Initialize();

         // Kept as a field because its visibility is bound; the vertical and bottom separators are
         // created inline in BuildLayout.
         _topSeparator = new SeparatorView(SeparatorView.Orientation.Horizontal);

         // End-aligned vertically in its row, while the out-time label is Start-aligned in the row
         // below, so the two times meet at the cell's vertical middle.
         _inTimeLabel = new ExtendedLabel
         {
            Margin = new Thickness { Left = AppResources.Constants.HorizontalPadding },

            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.End,
            Style = Styles.Labels.Black15Light
         };
         
         _outTimeLabel = new ExtendedLabel
         {
            Margin = new Thickness { Left = AppResources.Constants.HorizontalPadding },
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.End,
            Style = Styles.Labels.Black15Light
         };

         _positionLabel = new ExtendedLabel
         {
            VerticalOptions = LayoutOptions.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = Styles.Labels.Black15Bold
         };

         // Only a height is requested, and a right margin keeps the icon off the cell edge.
         _adjustedImage = new Image
         {
            HeightRequest = DeviceExtensions.DeviceValue(22),
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness { Right = AppResources.Constants.HorizontalPadding },
            Source = ImageSource.FromFile("attention")
         };
      }

      protected override void BuildLayout()
      {
         base.BuildLayout();

         Height = DeviceExtensions.DeviceValue(60);

         // Column 0 is the fixed time area, column 1 the separator, column 2 the position, and
         // column 3 the icon; rows 1 and 2 share the star height between the top and bottom
         // separator rows.
         var layout = new Grid
         {
            ColumnSpacing = DeviceExtensions.DeviceValue(8),
            RowSpacing = 0,
            BackgroundColor = Color.White,
            ColumnDefinitions =
            {
               new ColumnDefinition { Width = new GridLength(Constants.TimeAreaWidth, GridUnitType.Absolute) }, //Time area
               new ColumnDefinition { Width = GridLength.Auto }, //Separator
               new ColumnDefinition { Width = GridLength.Star }, // Position area
               new ColumnDefinition { Width = GridLength.Auto } // Adjusted icon
            },
            RowDefinitions =
            {
               new RowDefinition { Height = GridLength.Auto }, //Top Separator
               new RowDefinition { Height = GridLength.Star }, //In/Out Text area
               new RowDefinition { Height = GridLength.Star }, //Position area
               new RowDefinition { Height = GridLength.Auto }, //Bottom Separator
            }
         };

         // Spans all four columns in row 0.
         layout.Children.Add(_topSeparator, 0, 4, 0, 1);

         layout.Children.Add(_inTimeLabel, 0, 1);
         layout.Children.Add(_outTimeLabel, 0, 2);

         // The vertical separator sits in column 1 and spans the two middle rows.
         layout.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 1, 2, 1, 3);

         // The position and icon both span rows 1 to 3, so they are centered across both time rows
         // rather than aligned to either one.
         layout.Children.Add(_positionLabel, 2, 3, 1, 3);
         layout.Children.Add(_adjustedImage, 3, 4, 1, 3);


         // The bottom separator is not bound, so it is drawn on every row.
         layout.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 4, 3, 4);

         View = layout;
      }

      protected override void AddBindings()
      {
         base.AddBindings();

         // Only the first row shows its top line; the rows below rely on the bottom separator of
         // the row above.
         _topSeparator.SetBinding(VisualElement.IsVisibleProperty, nameof(WorkedShiftCellViewModel.IsFirst));
         _inTimeLabel.SetBinding(Label.TextProperty, nameof(WorkedShiftCellViewModel.InTimeString));
         _outTimeLabel.SetBinding(Label.TextProperty, nameof(WorkedShiftCellViewModel.OutTimeString));

         _positionLabel.SetBinding(Label.TextProperty, nameof(WorkedShiftCellViewModel.Position));
         // The attention icon is hidden when the shift is not adjusted.
         _adjustedImage.SetBinding(VisualElement.IsVisibleProperty, nameof(WorkedShiftCellViewModel.IsAdjusted));
      }

      /// <summary>
      /// Calls the base first, then removes each binding set in AddBindings.
      /// </summary>
      protected override void RemoveBindings()
      {
         base.RemoveBindings();

         _topSeparator.RemoveBinding(VisualElement.IsVisibleProperty);
         _inTimeLabel.RemoveBinding(Label.TextProperty);
         _outTimeLabel.RemoveBinding(Label.TextProperty);

         _positionLabel.RemoveBinding(Label.TextProperty);
         _adjustedImage.RemoveBinding(VisualElement.IsVisibleProperty);
      }
   }
}
