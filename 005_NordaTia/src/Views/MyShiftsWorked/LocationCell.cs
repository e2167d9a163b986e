/*
 * Shows a single LocationName line in a small bold label that truncates at the tail, on a light
 * gray strip with horizontal padding. The cell height is set in BuildLayout and copied into the
 * container's HeightRequest.
 */
using Common.UI.CustomControls;
using Common.Infrastructure.Extensions;
using Common.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyShiftsWorked;
using Xamarin.Forms;

using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.MyShiftsWorked
{
   public class LocationCell : BaseCell<LocationCellViewModel>
   {
      private Label _label;

      protected override void Initialize()
      {
         base.Initialize();

         _label = new ExtendedLabel
         {
            VerticalOptions = LayoutOptions.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = Styles.Labels.SmallBold
         };
      }

      protected override void BuildLayout()
      {
         base.BuildLayout();

         // Set before the container is built, because the container's HeightRequest reads this
         // value.
         Height = 20.OnDevice();

         var stackLayout = new ContentView
         {
            HeightRequest = Height,
            Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0),            
            BackgroundColor = Colors.Background.LightGray,
            Content = _label
         };

         View = stackLayout;
      }

      protected override void AddBindings()
      {
         base.AddBindings();

         _label.SetBinding(Label.TextProperty, nameof(LocationCellViewModel.LocationName));
      }

      /// <summary>
      /// Unlike the header cells, this calls the base first and then removes the label binding.
      /// </summary>
      protected override void RemoveBindings()
      {
         base.RemoveBindings();

         _label.RemoveBinding(Label.TextProperty);
      }
   }
}
