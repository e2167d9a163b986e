/*
 * Builds one header cell in code, in one of two modes. A column header shows a styled label and a
 * sort-direction image, and runs SortCommand when tapped. The collapse-all mode shows a single
 * image that runs CollapseAllCommand. Every value comes from string-path bindings against the
 * BindingContext, so the names must match the bound view model's properties, as
 * HeaderItemViewModel's do.
 */
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Common.UI.CustomControls.HeaderedExtendedListView
{
    public class HeaderItemView : StackLayout
    {
        public HeaderItemView(LabelStyle style, bool useCollapseAllButton = false)
        {
            if (!useCollapseAllButton)
            {
                VerticalOptions = LayoutOptions.FillAndExpand;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                Orientation = StackOrientation.Horizontal;
                Spacing = 2;

                var tapGesture = new TapGestureRecognizer();
                var sortImage = new Image();

                var label = new ExtendedLabel()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetStyle(style);
                label.SetBinding(Label.TextProperty, "Text");
                sortImage.SetBinding(Image.SourceProperty, "SortImage");
                // The sort image shows only on the column sorted last.
                sortImage.SetBinding(IsVisibleProperty, "IsLastSorted");
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "SortCommand");
                // The command receives the current direction flag as its parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "IsDescSort");

                Children.Add(label);
                Children.Add(sortImage);

                // The recognizer sits on the whole cell, so a tap on either the label or the image
                // sorts.
                GestureRecognizers.Add(tapGesture);
            }
            else
            {
                var tapGesture = new TapGestureRecognizer();
                var collapsAllImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = DeviceExtensions.OnPlatform<int>(-1, 20, -1),
                    GestureRecognizers = { tapGesture }
                };
                collapsAllImage.SetBinding(Image.SourceProperty, "CollapseAllImage");
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "CollapseAllCommand");
                    
                Children.Add(collapsAllImage);
            }
        }
    }
}
