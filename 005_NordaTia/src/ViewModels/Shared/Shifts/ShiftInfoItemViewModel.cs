/*
 * One label-value row in a shift's info list. Its value color follows a priority: an assigned
 * Command gives main orange, otherwise IsHighlighted gives red, otherwise the color is black.
 */
using Common.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Shared.Shifts
{
    public class ShiftInfoItemViewModel : BaseViewModel
    {
        public string Label { get; set; }

        public string Value { get; set; }

        public bool IsSeparatedFromNext { get; set; }

        public bool IsHighlighted { get; set; }

        public ICommand Command { get; set; }

        /// <summary>
        /// Computed on every read; setting Command or IsHighlighted raises no notification, so a
        /// binding shows the color as it stood when it was last read.
        /// </summary>
        public Color ValueColor
        {
            get
            {
                var valueColor = Color.Black;
                if (Command != null)
                {
                    return Resources.AppResources.Colors.AppColors.MainOrange;
                }

                if (IsHighlighted)
                {
                    return Resources.AppResources.Colors.AppColors.Red;
                }

                return valueColor;
            }
        }
    }
}
