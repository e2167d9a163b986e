/*
 * A blank fixed-height cell whose inner box requests the same height as the row.
 */
using NordaTia.Resources;
using Xamarin.Forms;

namespace NordaTia.Views.Shared
{
    public class EmptyCell : ViewCell
    {
        public EmptyCell()
        {
            Height = AppResources.Constants.EmptyCellHeight;
            View = new BoxView { HeightRequest = Height };
        }
    }
}
