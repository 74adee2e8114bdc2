// Stand-in for the GrapeCity viewer's common helpers (GrapeCity.Viewer.Common) that this code uses: ForEach over any sequence.
using System;
using System.Collections.Generic;

namespace GrapeCity.Viewer.Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
