// Stand-in for the PanCardView package, which no registry serves here: a Xamarin.Forms view
// that shows the item at SelectedIndex of ItemsSource through ItemTemplate (no swipe animation).
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CardsView), propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// This is a plain property here, so it cannot be bound, and changing it does not redraw
        /// until ItemsSource or SelectedIndex changes. In PanCardView it is a bindable property.
        /// </summary>
        public DataTemplate ItemTemplate { get; set; }

        private void ShowSelected()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(SelectedIndex);
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }

    public class CarouselView : CardsView
    {
    }
}
