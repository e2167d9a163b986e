/*
 * Lists the items of ItemsSource inside a white rounded frame, rendering each item as a
 * ShiftInfoItemView through a TemplatedStackLayout. Changes to ItemsSource are forwarded to the
 * layout, and after every layout pass the item labels are widened to a shared width so their
 * columns line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.UI.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.Views.Shared.Shifts;
using Xamarin.Forms;
using static Common.Helpers.BindingHelper;

namespace NordaTia.Views.MyShiftsWorked
{
   public class ShiftInfoView : ExtendedFrame
   {
      private readonly TemplatedStackLayout _itemsLayout;

      /// <summary>
      /// Running maximum label width; it only ever grows, even if wider items are later replaced.
      /// </summary>
      private double _maxLabelWidth;

      public ShiftInfoView()
      {
         BackgroundColor = Color.White;
         CornerRadius = (float)Constants.FrameCornerRadius;
         
         // The template ignores its item argument and creates a new ShiftInfoItemView for every
         // item.
         var baseView = new TemplatedStackLayout(vm => new ShiftInfoItemView())
         {
            Spacing = 0
         };

         Content = baseView;
         _itemsLayout = baseView;
      }

      public static readonly BindableProperty ItemsSourceProperty = Create<ShiftInfoView, IEnumerable<object>>(nameof(ItemsSource));

      public IEnumerable<object> ItemsSource
      {
         get => (IEnumerable<object>)GetValue(ItemsSourceProperty);
         set => SetValue(ItemsSourceProperty, value);
      }

      protected override void OnPropertyChanged(string propertyName = null)
      {
         base.OnPropertyChanged(propertyName);

         if (propertyName == ItemsSourceProperty.PropertyName)
         {
            _itemsLayout.ItemsSource = ItemsSource;
         }
      }

      protected override void LayoutChildren(double x, double y, double width, double height)
      {
         base.LayoutChildren(x, y, width, height);

         AlignInfoLabels();
      }

      private void AlignInfoLabels()
      {
         var infoItems = _itemsLayout.Children.OfType<ShiftInfoItemView>().ToList();
         // An empty list yields 0, and nothing is changed.
         var maxWidth = infoItems.Any() ? infoItems.Max(v => v.LabelWidth) : 0;

         if (maxWidth > 0)
         {
            // Example: widths 80, 95 and 60 set the maximum to 95 and widen the other two to 95; a
            // later pass with widths 70 and 60 keeps 95 and widens both to 95.
            _maxLabelWidth = Math.Max(_maxLabelWidth, maxWidth);
            infoItems.ForEach(v =>
            {
               if (v.LabelWidth < _maxLabelWidth) v.LabelWidth = _maxLabelWidth;
            });
         }
      }
   }
}
