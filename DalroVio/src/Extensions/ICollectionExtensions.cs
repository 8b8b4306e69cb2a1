/*
 * Extension methods for ICollection<T> that dispose-and-clear contents, chunk them into fixed-size
 * groups, replace them, and wrap the collection in ThreadSafeList. Initialize is the main path:
 * when the collection implements IThreadSafe it holds that collection's write lock throughout, and
 * it either clears everything or removes only items absent from the new sequence before adding the
 * new items.
 */
using DalroVio.Collections.Threading;
using DalroVio.Threading;

namespace DalroVio.Extensions;

public static class ICollectionExtensions
{
    public static void DisposeAllThenClear<T>(this ICollection<T> current) where T : IDisposable
    {
        current.DisposeAll();
        current.Clear();
    }

    public static IEnumerable<T> Enumerate<T>(this ICollection<T> me)
    {
        foreach (var item in me)
        {
            yield return item;
        }
    }

    public static IEnumerable<IEnumerable<T>> GroupByCount<T>(this ICollection<T> me, int size)
    {
        // The count is rounded up so a partial last group is kept: Count 10 and size 3 give 3.33,
        // ceiling 4, yielding chunks of 3, 3, 3 and 1.
        double groups = Math.Ceiling(me.Count / (double)size);

        for (int ii = 0; ii < groups; ii++)
            yield return me.Skip(ii * size).Take(size);
    }

    public static void Initialize<T>(this ICollection<T> current, IEnumerable<T> items, bool tryDispose = true, bool removeInsteadOfClear = false)
    {
        var threadSafeCurrent = current as IThreadSafe;

        // The lock is taken only for IThreadSafe collections and released in the finally block,
        // even when disposal or Add throws.
        var writeLock = threadSafeCurrent?.Lock.CreateWriteToken();
        writeLock?.Acquire();
        try
        {

        if (removeInsteadOfClear)
        {
            // Materializing items once lets them be searched for each existing element and then
            // enumerated again below without rerunning the source.
            var itemsList = items.ToList();
            var notOnNewList = current.Where(x => !itemsList.Contains(x)).ToList();

            if (tryDispose)
            {
                notOnNewList.TryDisposeAll();
            }

            foreach (var item in notOnNewList)
            {
                current.Remove(item);
            }

            items = itemsList;
        }
        else if (tryDispose)
        {
            current.TryDisposeAllThenClear();
        }
        else
        {
            current.Clear();
        }

        foreach (var item in items)
        {
            // In remove mode, items that are already present are kept in place rather than added
            // twice.
            if (!removeInsteadOfClear || !current.Contains(item))
            {
                current.Add(item);
            }
        }

        }
        finally
        {
            writeLock?.Dispose();
        }
    }

    public static ThreadSafeList<T> ToThreadSafe<T>(this ICollection<T> current, ReaderWriterLockSlim readWriteLock)
    {
        return new ThreadSafeList<T>(current, readWriteLock);
    }

    public static ThreadSafeList<T> ToThreadSafe<T>(this ICollection<T> current)
    {
        return new ThreadSafeList<T>(current);
    }

    public static void TryDisposeAllThenClear<T>(this ICollection<T> current)
    {
        current.TryDisposeAll();
        current.Clear();
    }
}
