// Stand-in for the maker's Pritelio.Atlanta.Extensions library, which cannot be had: only the
// members this project calls.
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Atlanta.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>
        /// The sequence followed by one more item.
        /// </summary>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T item)
        {
            return Enumerable.Concat(source, new[] { item });
        }
    }
}
