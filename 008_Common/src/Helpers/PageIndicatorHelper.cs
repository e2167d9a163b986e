/*
 * Maps an item index to a dot position in a page indicator showing at most maxVisibleItems dots.
 */
namespace Common.Helpers
{
    public static class PageIndicatorHelper
    {
        public static int GetCurrentIndex(int currentIndex, int maxVisibleItems, int totalCount)
        {
            // Remapping happens only when items outnumber dots and there are at least three dots;
            // otherwise the index is returned unchanged.
            if (maxVisibleItems > 2 && maxVisibleItems < totalCount)
            {
                var itemsOnSide = maxVisibleItems / 2;

                if (currentIndex > itemsOnSide)
                {
                    // With 5 dots and 10 items, itemsOnSide is 2: index 1 stays 1, index 4 becomes
                    // 2 (centre), and index 9 becomes 5+9-10=4, the last dot.
                    if (currentIndex < totalCount - itemsOnSide)
                    {
                        currentIndex = itemsOnSide;
                    }
                    else
                    {
                        currentIndex = maxVisibleItems + currentIndex - totalCount;
                    }
                }
            }

            return currentIndex;
        }
    }
}
