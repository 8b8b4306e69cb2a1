/*
 * Adds an item to a thread-safe collection only when a predicate accepts it, testing and adding
 * while a token from the collection's lock is held.
 */
namespace DalroVio.Extensions;

using DalroVio.Collections.Threading;

public static class ThreadSafeListExtensions {

    public static bool TryAdd<T>(this IThreadSafeCollection<T> current, T item) {
        // The default test rejects items the collection already contains.
        return TryAdd(current, item, testedItem => !current.Contains(testedItem!));
    }

    public static bool TryAdd<T>(this IThreadSafeCollection<T> current, T item, Predicate<T> predicate) {
        using var token = current.Lock.CreateUpgradeableReadToken();
        token.Acquire();

        if (predicate(item)) {
            current.Add(item);
            return true;
        }

        return false;
    }
}
