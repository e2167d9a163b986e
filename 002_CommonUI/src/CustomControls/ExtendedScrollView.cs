/*
 * Adds to ScrollView a bindable ScrollEnabled flag that starts true, and a ScrollEnded event that
 * OnScrollEnded raises for whoever calls it.
 */
using System;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedScrollView : ScrollView
    {
        public static BindableProperty ScrollEnabledProperty = BindingHelper.Create<ExtendedScrollView, bool>(nameof(ScrollEnabled), true);

        public bool ScrollEnabled
        {
            get => (bool)GetValue(ScrollEnabledProperty);
            set => SetValue(ScrollEnabledProperty, value);
        }

        public event EventHandler ScrollEnded;

        /// <summary>
        /// Passes null as the event args, so handlers must not read e.
        /// </summary>
        public void OnScrollEnded()
        {
            ScrollEnded?.Invoke(this, null);
        }
    }
}
