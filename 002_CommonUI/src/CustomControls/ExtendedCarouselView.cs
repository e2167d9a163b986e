/*
 * Subclasses the PanCardView CarouselView without adding members or behavior.
 */
using PanCardView;

namespace Common.UI.CustomControls
{
    public class ExtendedCarouselView : CarouselView
    {
        public ExtendedCarouselView() : base()
        {

        }
    }
}
