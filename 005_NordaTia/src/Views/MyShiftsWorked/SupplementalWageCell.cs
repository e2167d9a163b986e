/*
 * Shows one supplemental wage row. The wage value sits in a fixed-width left column spanning two
 * rows, and the description and position name are stacked in the right column, all on a light gray
 * background. Controls are created in Initialize and given their styles there, BuildLayout
 * arranges them in a grid and sets the cell height, and AddBindings and RemoveBindings bind the
 * three labels' text to view model properties named through nameof.
 */
using Common.UI.CustomControls;
using Common.Infrastructure.Extensions;
using NordaTia.CustomControls;
using static NordaTia.CustomControls.SeparatorView;
using Common.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyShiftsWorked;
using Xamarin.Forms;

using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.MyShiftsWorked
{
   public class SupplementalWageCell : BaseCell<SupplementalWageCellViewModel>
   {
      private Label _wageValueLabel;

      private Label _descriptionLabel;

      private Label _positionLabel;
      
      protected override void Initialize()
      {
         base.Initialize();

         // End-aligned with word wrap, so a long value breaks across lines inside the fixed-width
         // left column instead of being truncated.
         _wageValueLabel = new ExtendedLabel
         {  
            Margin = new Thickness { Left = AppResources.Constants.HorizontalPadding },
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Styles.Labels.Gray13Light
         };
         
         // Both right-column labels truncate at the tail, so each stays on one line.
         _descriptionLabel = new ExtendedLabel
         {
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = Styles.Labels.Gray11Bold
         };

         _positionLabel = new ExtendedLabel
         {
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = Styles.Labels.Gray11Light
         };
      }

      protected override void BuildLayout()
      {
         base.BuildLayout();

         // Set before the container is created, because the container copies it into its
         // HeightRequest.
         Height = 38.OnDevice();

         // The Thickness gives horizontal padding on both sides, then Left = 0 removes it on the
         // left, leaving right padding only.
         var stackLayout = new ContentView
         {
            HeightRequest = Height,
            Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0) { Left = 0 },            
            BackgroundColor = Colors.Background.LightGray
         };

         // The left column uses Constants.TimeAreaWidth, the same constant WorkedShiftCell uses
         // for its time column. The column gap is the horizontal padding plus
         // SeparatorView.DefaultSize, and both rows size to their content, with the grid centered
         // vertically.
         var grid = new Grid
         {
            VerticalOptions = LayoutOptions.Center,
            RowSpacing = 0,
            ColumnSpacing = AppResources.Constants.HorizontalPadding + SeparatorView.DefaultSize,
            RowDefinitions = new RowDefinitionCollection
            {
               new RowDefinition { Height = GridLength.Auto },
               new RowDefinition { Height = GridLength.Auto }
            },
            ColumnDefinitions = new ColumnDefinitionCollection
            {
               new ColumnDefinition { Width = new GridLength(Constants.TimeAreaWidth, GridUnitType.Absolute) },
               new ColumnDefinition { Width = GridLength.Star }
            },

            Children =
            {
               { _wageValueLabel, 0, 1, 0, 2 },
               { _descriptionLabel, 1, 0 },
               { _positionLabel, 1, 1 }
            }
         };

         stackLayout.Content = grid;

         View = stackLayout;
      }

      protected override void AddBindings()
      {
         base.AddBindings();

         _wageValueLabel.SetBinding(Label.TextProperty, nameof(SupplementalWageCellViewModel.WageValue));
         _descriptionLabel.SetBinding(Label.TextProperty, nameof(SupplementalWageCellViewModel.Description));
         _positionLabel.SetBinding(Label.TextProperty, nameof(SupplementalWageCellViewModel.PositionName));
      }

      /// <summary>
      /// Calls the base first, then removes the three text bindings set in AddBindings.
      /// </summary>
      protected override void RemoveBindings()
      {
         base.RemoveBindings();

         _wageValueLabel.RemoveBinding(Label.TextProperty);
         _descriptionLabel.RemoveBinding(Label.TextProperty);
         _positionLabel.RemoveBinding(Label.TextProperty);
      }
   }
}
