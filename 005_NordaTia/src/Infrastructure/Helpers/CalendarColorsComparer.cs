/*
 * Orders calendar marker colors by their position in a fixed priority list, so sorting places red
 * first and green last.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;
using static Xamarin.Forms.Internals.EnumerableExtensions;

namespace NordaTia.Infrastructure.Helpers
{
    // the sequence in which colors should be placed in markers on calendar
    public class CalendarColorsComparer : IComparer<Color>
    {
        private readonly Color[] _sortedColors =
        {
            AppResources.Colors.Calendar.Red,
            AppResources.Colors.Calendar.LightRed,
            AppResources.Colors.Calendar.Gray,
            AppResources.Colors.Calendar.Blue,
            AppResources.Colors.Calendar.LightBlue,
            AppResources.Colors.Calendar.Orange,
            AppResources.Colors.Calendar.Green,
        };

        public int Compare(Color x, Color y)
        {
            // Compares positions in the list, so Gray (index 2) against Blue (index 3) gives -1. A
            // color missing from the list gets index -1 and sorts before every listed color.
            return _sortedColors.IndexOf(x).CompareTo(_sortedColors.IndexOf(y));
        }
    }
}
