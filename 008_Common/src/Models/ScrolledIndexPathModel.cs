/*
 * Holds one scroll request: a row inside a section, a Xamarin.Forms ScrollToPosition, and whether
 * the scroll is animated. Those four values are fixed once the constructor runs, and only
 * UseAnimationForCorrection can change afterwards.
 */
using Xamarin.Forms;

namespace Common.Models
{
    public class ScrolledIndexPathModel
    {
        #region Properties

        public int Row { get; }
        public int Section { get; }
        public ScrollToPosition Position { get; }
        public bool Animated { get; }

        public bool UseAnimationForCorrection { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// A caller that passes only row and section gets ScrollToPosition.Center with animation
        /// on. UseAnimationForCorrection starts false.
        /// </summary>
        public ScrolledIndexPathModel(int row, int section, ScrollToPosition position = ScrollToPosition.Center, bool animated = true)
        {
            Row = row;
            Section = section;
            Position = position;
            Animated = animated;
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            return false;
        }

        #endregion

        #region Util methods

        public override int GetHashCode()
        {
            return Row.GetHashCode() ^ Section.GetHashCode() ^ Position.GetHashCode() ^ Animated.GetHashCode() * 397;
        }

        #endregion

    }
}
