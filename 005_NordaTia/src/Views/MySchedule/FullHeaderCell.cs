/*
 * Extends the date header with a tail-truncated location name on a second grid row and a taller
 * cell height. The extra row is added in Initialize, and the location label is placed before the
 * base BuildLayout runs, so the base's notes icon and tap overlay span both rows.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Converters;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MySchedule;
using Xamarin.Forms;

using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.MySchedule
{
   public class FullHeaderCell : DateHeaderCell
   {
      private ExtendedLabel _locationLabel;

      protected override void Initialize()
      {
         base.Initialize();
         // Overrides the height the base Initialize just set.
         Height = 50.OnDevice(80);

         _locationLabel = new ExtendedLabel { AutomationId = GetType().Name + "__locationLabel", LineBreakMode = LineBreakMode.TailTruncation };

         // This row must exist before the base BuildLayout, which sizes the notes column's row
         // span from RowDefinitions.Count.
         _contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
      }

      protected override void ApplyStyles()
      {
         base.ApplyStyles();
         
         _locationLabel.SetStyle(Styles.LocationLabelStyle);
      }

      protected override void BuildLayout()
      {
         // Column 0, row 1, directly beneath the date label the base places at row 0.
         _contentGrid.Children.Add(_locationLabel, 0, 1);
         
         base.BuildLayout();
      }

      protected override void AddBindings()
      {
         base.AddBindings();

         _locationLabel.SetBinding(Label.TextProperty, "LocationName");
      }

      protected override void RemoveBindings()
      {
         _locationLabel.RemoveBinding(Label.TextProperty);
         
         base.RemoveBindings();
      }
   }
}
