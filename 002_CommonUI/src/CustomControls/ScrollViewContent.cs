/*
 * A StackLayout that adds only a settable OffsetHeightDp value.
 */
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ScrollViewContent : StackLayout
    {
        public float OffsetHeightDp { get; set; }
    }
}
