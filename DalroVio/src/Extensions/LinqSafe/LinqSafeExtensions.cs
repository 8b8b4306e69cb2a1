/*
 * Exposes LINQ operators with a Safe suffix that accept any sequence and defer to LinqSafeCommon,
 * naming the override interface that marks a source as having its own implementation. Each method
 * passes the same lambda twice, but the two bind differently. In the first, x is typed as the
 * override interface, so a matching member it declares is chosen over the System.Linq extension;
 * in the second, x is a plain IEnumerable and binds to System.Linq. Scalar operators and ToArray,
 * ToList and ToDictionary finish before returning, while Select and Where return deferred
 * sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalroVio.Collections.LinqOverrides;

namespace DalroVio.Extensions.LinqSafe
{
    public static class LinqSafeExtensions
    {
        /// <summary>
        /// On a thread-safe source the whole scan, including every predicate call, happens inside
        /// the read lock. As with Enumerable.All, an empty sequence yields true.
        /// </summary>
        public static bool AllSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideAll<T>, bool>(
                enumerable,
                x => x.All(predicate),
                x => x.All(predicate)
                );

        /// <summary>
        /// A null source matches neither type check and reaches Enumerable.Any, which throws
        /// ArgumentNullException.
        /// </summary>
        public static bool AnySafe<T>(this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideAny<T>, bool>(
                enumerable,
                x => x.Any(),
                x => x.Any()
                );

        public static bool AnySafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideAny<T>, bool>(
                enumerable,
                x => x.Any(predicate),
                x => x.Any(predicate)
                );

        /// <summary>
        /// On an empty sequence the fallback returns default(T), which is null for reference types
        /// and zero for numbers.
        /// </summary>
        public static T FirstOrDefaultSafe<T>(this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(
                enumerable,
                x => x.FirstOrDefault(),
                x => x.FirstOrDefault()
                );

        public static T FirstOrDefaultSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(
                enumerable,
                x => x.FirstOrDefault(predicate),
                x => x.FirstOrDefault(predicate)
                );

        /// <summary>
        /// Through the fallback an empty sequence throws InvalidOperationException, whereas
        /// FirstOrDefaultSafe returns default instead.
        /// </summary>
        public static T FirstSafe<T>(
            this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(
                enumerable,
                x => x.First(),
                x => x.First()
                );

        public static T FirstSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(
                enumerable,
                x => x.First(predicate),
                x => x.First(predicate)
                );

        /// <summary>
        /// Under the lock, the fallback walks the sequence to reach its last element unless
        /// System.Linq can index it as a list.
        /// </summary>
        public static T LastOrDefaultSafe<T>(this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(
                enumerable,
                x => x.LastOrDefault(),
                x => x.LastOrDefault()
                );

        public static T LastOrDefaultSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(
                enumerable,
                x => x.LastOrDefault(predicate),
                x => x.LastOrDefault(predicate)
                );

        public static T LastSafe<T>(
            this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(
                enumerable,
                x => x.Last(),
                x => x.Last()
                );

        /// <summary>
        /// Through the fallback this throws InvalidOperationException when no element matches,
        /// including on an empty sequence.
        /// </summary>
        public static T LastSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(
                enumerable,
                x => x.Last(predicate),
                x => x.Last(predicate)
                );

        /// <summary>
        /// The result is lazy: for a thread-safe source the read lock is taken only once
        /// enumeration starts, and the selector runs for each item while the lock is held. The int
        /// argument is the zero-based position, so items a, b are passed as (a, 0) and (b, 1).
        /// </summary>
        public static IEnumerable<TResult> SelectSafe<TSource, TResult>(
            this IEnumerable<TSource> enumerable,
            Func<TSource, int, TResult> selector) =>
            LinqSafeCommon.ExecuteSafeEnumerable<TSource, IOverrideSelect<TSource>, TResult>(
                enumerable,
                x => x.Select(selector),
                x => x.Select(selector)
                );

        public static IEnumerable<TResult> SelectSafe<TSource, TResult>(
            this IEnumerable<TSource> enumerable,
            Func<TSource, TResult> selector) =>
            LinqSafeCommon.ExecuteSafeEnumerable<TSource, IOverrideSelect<TSource>, TResult>(
                enumerable,
                x => x.Select(selector),
                x => x.Select(selector)
                );

        /// <summary>
        /// The new array is filled under the read lock and stays usable after the lock is released.
        /// </summary>
        public static T[] ToArraySafe<T>(
            this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideToArray<T>, T[]>(
                enumerable,
                x => x.ToArray(),
                x => x.ToArray()
                );

        /// <summary>
        /// A duplicate key from keySelector makes the fallback's Dictionary throw
        /// ArgumentException, and a null key throws ArgumentNullException.
        /// </summary>
        public static Dictionary<TKey, TElement> ToDictionarySafe<TSource, TKey, TElement>(
            this IEnumerable<TSource> enumerable,
            Func<TSource, TKey> keySelector,
            Func<TSource, TElement> elementSelector) =>
                LinqSafeCommon.ExecuteSafe<TSource, IOverrideToDictionary<TSource>, Dictionary<TKey, TElement>>(
                enumerable,
                x => x.ToDictionary(keySelector, elementSelector),
                x => x.ToDictionary(keySelector, elementSelector)
                );


        public static List<T> ToListSafe<T>(this IEnumerable<T> enumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideToList<T>, List<T>>(
                enumerable,
                x => x.ToList(),
                x => x.ToList()
                );

        /// <summary>
        /// Like SelectSafe this is deferred, so the lock is held across the caller's loop; passing
        /// the result to ToListSafe copies the matches within that one lock.
        /// </summary>
        public static IEnumerable<T> WhereSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate) =>
                LinqSafeCommon.ExecuteSafeEnumerable<T, IOverrideWhere<T>, T>(
                    enumerable,
                    x => x.Where(predicate),
                    x => x.Where(predicate)
                    );

        public static IEnumerable<T> WhereSafe<T>(
            this IEnumerable<T> enumerable,
            Func<T, int, bool> predicate) =>
                LinqSafeCommon.ExecuteSafeEnumerable<T, IOverrideWhere<T>, T>(
                    enumerable,
                    x => x.Where(predicate),
                    x => x.Where(predicate)
                    );
    }
}
