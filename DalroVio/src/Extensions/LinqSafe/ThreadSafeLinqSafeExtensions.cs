using System;
using System.Collections.Generic;
using System.Linq;

using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.Threading;

namespace DalroVio.Extensions.LinqSafe
{
    /// <summary>
    /// The LinqSafe queries for a thread-safe collection that hands its own unsafe items: the
    /// collection's read lock is taken and the query runs over <c>unsafeEnumerable</c> (its own
    /// override when it has one). Select and Where hold the lock while the result is enumerated.
    /// </summary>
    public static class ThreadSafeLinqSafeExtensions
    {
        public static bool AllSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideAll<T>, bool>(safeEnumerable, unsafeEnumerable, x => x.All(predicate), x => x.All(predicate));

        public static bool AnySafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideAny<T>, bool>(safeEnumerable, unsafeEnumerable, x => x.Any(), x => x.Any());

        public static bool AnySafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideAny<T>, bool>(safeEnumerable, unsafeEnumerable, x => x.Any(predicate), x => x.Any(predicate));

        public static T FirstSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(safeEnumerable, unsafeEnumerable, x => x.First(), x => x.First());

        public static T FirstSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(safeEnumerable, unsafeEnumerable, x => x.First(predicate), x => x.First(predicate));

        public static T FirstOrDefaultSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(safeEnumerable, unsafeEnumerable, x => x.FirstOrDefault(), x => x.FirstOrDefault());

        public static T FirstOrDefaultSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideFirst<T>, T>(safeEnumerable, unsafeEnumerable, x => x.FirstOrDefault(predicate), x => x.FirstOrDefault(predicate));

        public static T LastSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(safeEnumerable, unsafeEnumerable, x => x.Last(), x => x.Last());

        public static T LastSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(safeEnumerable, unsafeEnumerable, x => x.Last(predicate), x => x.Last(predicate));

        public static T LastOrDefaultSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(safeEnumerable, unsafeEnumerable, x => x.LastOrDefault(), x => x.LastOrDefault());

        public static T LastOrDefaultSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideLast<T>, T>(safeEnumerable, unsafeEnumerable, x => x.LastOrDefault(predicate), x => x.LastOrDefault(predicate));

        public static IEnumerable<TResult> SelectSafe<T, TResult>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, int, TResult> selector) =>
            LinqSafeCommon.ExecuteSafeEnumerable<T, IOverrideSelect<T>, TResult>(safeEnumerable, unsafeEnumerable, x => x.Select(selector), x => x.Select(selector));

        public static IEnumerable<TResult> SelectSafe<T, TResult>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, TResult> selector) =>
            LinqSafeCommon.ExecuteSafeEnumerable<T, IOverrideSelect<T>, TResult>(safeEnumerable, unsafeEnumerable, x => x.Select(selector), x => x.Select(selector));

        public static T[] ToArraySafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideToArray<T>, T[]>(safeEnumerable, unsafeEnumerable, x => x.ToArray(), x => x.ToArray());

        public static Dictionary<TKey, TElement> ToDictionarySafe<T, TKey, TElement>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, TKey> keySelector, Func<T, TElement> elementSelector) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideToDictionary<T>, Dictionary<TKey, TElement>>(safeEnumerable, unsafeEnumerable, x => x.ToDictionary(keySelector, elementSelector), x => x.ToDictionary(keySelector, elementSelector));

        public static List<T> ToListSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable) =>
            LinqSafeCommon.ExecuteSafe<T, IOverrideToList<T>, List<T>>(safeEnumerable, unsafeEnumerable, x => x.ToList(), x => x.ToList());

        public static IEnumerable<T> WhereSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, bool> predicate) =>
            LinqSafeCommon.ExecuteSafeEnumerable<T, IOverrideWhere<T>, T>(safeEnumerable, unsafeEnumerable, x => x.Where(predicate), x => x.Where(predicate));

        public static IEnumerable<T> WhereSafe<T>(this IThreadSafeEnumerable<T> safeEnumerable, IEnumerable<T> unsafeEnumerable, Func<T, int, bool> predicate) =>
            LinqSafeCommon.ExecuteSafeEnumerable<T, IOverrideWhere<T>, T>(safeEnumerable, unsafeEnumerable, x => x.Where(predicate), x => x.Where(predicate));

    }
}
