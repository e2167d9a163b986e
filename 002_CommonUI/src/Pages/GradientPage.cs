/*
 * Supplies a content page that carries a gradient colour list and an InputAdjustNothing flag, with
 * empty virtual hooks for keyboard changes and disposal. The constructor seeds the list, and the
 * protected helpers change it by assigning a new list rather than editing the current one, so the
 * bindable property receives a new value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Resources;
using Xamarin.Forms;

namespace Common.UI.Pages
{
    public class GradientPage : ContentPage, IDisposable
    {
        public static readonly BindableProperty InputAdjustNothingProperty = BindingHelper.Create<GradientPage, bool>(nameof(InputAdjustNothing));

        public static readonly BindableProperty GradientColorsProperty = BindingHelper.Create<GradientPage, IList<Color>>(nameof(GradientColors));

        public bool InputAdjustNothing
        {
            get => (bool)GetValue(InputAdjustNothingProperty);
            set => SetValue(InputAdjustNothingProperty, value);
        }

        public IList<Color> GradientColors
        {
            get => (IList<Color>)GetValue(GradientColorsProperty);
            set => SetValue(GradientColorsProperty, value);
        }
        public bool ShouldClearLocalStorage { get; set; }

        public GradientPage(bool hasGradient)
        {
            // Two copies of the start colour, plus the end colour when hasGradient is true; false
            // gives two stops and true gives three.
            GradientColors = new List<Color> { AppResources.Colors.GradientStartBackground, AppResources.Colors.GradientStartBackground };

            if (hasGradient)
            {
                GradientColors.Add(AppResources.Colors.GradientEndBackground);
            }
        }

        public virtual void OnKeyboardShowHideInRectangle(bool isShow, Rectangle rectangle)
        {
        }

        public virtual void Dispose()
        {
        }

        #region Protected

        protected void AddGradientColors(params Color[] colors)
        {
            // The current list is copied so that SetValue receives a new reference and registers a
            // change.
            var newColors = new List<Color>(GradientColors);

            newColors.AddRange(colors);

            GradientColors = newColors;
        }

        protected void RemoveLastGradientColors(int count)
        {
            // With three colours, count 1 keeps two, while count 4 gives -1 and leaves the list as
            // it is. GradientColors must not be null here.
            int colorCount = GradientColors.Count - count;

            if (colorCount >= 0)
            {
                GradientColors = GradientColors.Take(colorCount).ToList();
            }
        }

        #endregion
    }
}
