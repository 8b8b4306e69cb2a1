// Stand-in for Syncfusion.Data.Extensions' enumerable helpers: runs an action on each item of a sequence.
using System;
using System.Collections.Generic;

namespace Syncfusion.Data.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}
