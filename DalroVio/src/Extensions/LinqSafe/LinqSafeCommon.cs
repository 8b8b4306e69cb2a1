/*
 * Sends a LINQ-style query either to a type-specific override or to a generic fallback, and holds
 * a read lock when the source is a thread-safe enumerable. The first overload of each pair picks
 * the path. A source implementing TCast goes straight to castSucceeded with no lock. A thread-safe
 * source goes to the second overload as both of its first two arguments, which acquires the read
 * lock and then runs fallback. ExecuteSafe computes its result eagerly, while
 * ExecuteSafeEnumerable is an iterator whose lock spans the enumeration.
 */
using System;
using System.Collections.Generic;
using DalroVio.Collections.Threading;

namespace DalroVio.Extensions.LinqSafe
{
    internal static class LinqSafeCommon
    {
        /// <summary>
        /// Invokes a function using a safer path.
        /// If cast to <typeparamref name="TCast"/> succeeds, <paramref name="castSucceeded"/> is invoked.
        /// If <paramref name="enumerable"/> is an <see cref="IThreadSafeEnumerable{T}"/>, lock is acquired before casting and before calling
        /// <paramref name="castSucceeded"/> or <paramref name="fallback"/>.
        /// If cast fails, <paramref name="fallback"/> is invoked.
        /// </summary>
        /// <typeparam name="T">Type of the elements of the enumerable.</typeparam>
        /// <typeparam name="TCast">Casted type for safe implementation.</typeparam>
        public static TResult ExecuteSafe<T, TCast, TResult>(
            IEnumerable<T> enumerable,
            Func<TCast, TResult> castSucceeded,
            Func<IEnumerable<T>, TResult> fallback) where TCast : IEnumerable<T>
        {
            // The override check comes before the thread-safe check, so a source implementing both
            // runs castSucceeded without taking the read lock.
            if(enumerable is TCast safeOverride)
            {
                return castSucceeded(safeOverride);
            }

            if(enumerable is IThreadSafeEnumerable<T> threadSafeEnumerable)
            {
                return ExecuteSafe(threadSafeEnumerable, threadSafeEnumerable, castSucceeded, fallback);
            }

            return fallback(enumerable);
        }

        public static TResult ExecuteSafe<T, TCast, TResult>(
            IThreadSafeEnumerable<T> safeEnumerable,
            IEnumerable<T> unsafeEnumerable,
            Func<TCast, TResult> castSucceeded,
            Func<IEnumerable<T>, TResult> fallback) where TCast : IEnumerable<T>
        {
            // The using block disposes the token when the block exits, even when fallback throws.
            using(ReadLockToken token = safeEnumerable.Lock.CreateReadToken())
            {
                token.Acquire();

                // When called from the dispatcher both arguments are the same object, so fallback
                // runs under the lock. A distinct unsafe source is dispatched again, so it may
                // reach its own override or take a second, nested read lock.
                return !ReferenceEquals(safeEnumerable, unsafeEnumerable)
                    ? ExecuteSafe(unsafeEnumerable, castSucceeded, fallback)
                    : fallback(unsafeEnumerable);
            }
        }

        public static IEnumerable<TResult> ExecuteSafeEnumerable<T, TCast, TResult>(
            IEnumerable<T> enumerable,
            Func<TCast, IEnumerable<TResult>> castSucceeded,
            Func<IEnumerable<T>, IEnumerable<TResult>> fallback) where TCast : IEnumerable<T>
        {
            if(enumerable is TCast safeOverride)
            {
                return castSucceeded(safeOverride);
            }

            if(enumerable is IThreadSafeEnumerable<T> threadSafeEnumerable)
            {
                return ExecuteSafeEnumerable(threadSafeEnumerable, threadSafeEnumerable, castSucceeded, fallback);
            }

            return fallback(enumerable);
        }

        /// <summary>
        /// Because this is an iterator, nothing here runs until the caller starts enumerating. The
        /// read lock is acquired at the first MoveNext and the token lives until the sequence ends
        /// or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<TResult> ExecuteSafeEnumerable<T, TCast, TResult>(
            IThreadSafeEnumerable<T> safeEnumerable,
            IEnumerable<T> unsafeEnumerable,
            Func<TCast, IEnumerable<TResult>> castSucceeded,
            Func<IEnumerable<T>, IEnumerable<TResult>> fallback) where TCast : IEnumerable<T>
        {
            using ReadLockToken token = safeEnumerable.Lock.CreateReadToken();
            token.Acquire();

            if(!ReferenceEquals(safeEnumerable, unsafeEnumerable))
            {
                foreach(TResult item in ExecuteSafeEnumerable(
                    unsafeEnumerable,
                    castSucceeded,
                    fallback))
                {
                    yield return item;
                }
            }
            else
            {
                // Streaming the fallback's items here keeps deferred operators such as Where
                // reading the collection while the lock is held.
                foreach(TResult item in fallback(unsafeEnumerable))
                {
                    yield return item;
                }
            }
        }
    }
}
