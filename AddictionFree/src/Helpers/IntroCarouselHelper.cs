/*
 * Maps each intro carousel number, 1 to 4, to the index of its last page. It answers whether a
 * given page or carousel is the last one.
 */
using System.Collections.Generic;

namespace AddictionFree.Helpers
{
    public static class IntroCarouselHelper
    {
        public static Dictionary<int, int> PagesMetadata;

        public static bool IsLastPageInCarousel(int majorIndex, int minorIndex)
        {
            // An unknown carousel number throws KeyNotFoundException.
            return PagesMetadata[majorIndex] == minorIndex;
        }

        public static bool IsLastCarousel(int majorIndex)
        {
            // This relies on the keys running from 1 to Count, so carousel 4 is the last.
            return PagesMetadata.Count == majorIndex;
        }

        static IntroCarouselHelper()
        {
            PagesMetadata = new Dictionary<int, int>();
            PagesMetadata.Add(1, 4);
            PagesMetadata.Add(2, 3);
            PagesMetadata.Add(3, 2);
            PagesMetadata.Add(4, 4);
        }
    }
}
