/*
 * Data for a blank spacer cell: a fill color and one of three size steps for the cell's view to
 * read.
 */
using Common.ViewModels;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Shared
{
    public class EmptyCellViewModel : BaseViewModel
    {
        public Color Color { get; set; }

        public CellSize Size { get; set; }

        public enum CellSize
        {
            Small,

            Medium,

            Large
        }
    }
}
