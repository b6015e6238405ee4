using System.Collections;

namespace ProTrade
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Number of items of a JSON array or object, or of any sequence.
        /// </summary>
        public static int GetCount(this IEnumerable items)
        {
            int count = 0;
            foreach (object item in items)
            {
                count++;
            }
            return count;
        }
    }
}
