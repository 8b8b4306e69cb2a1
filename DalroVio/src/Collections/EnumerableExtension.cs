/*
 * Wraps a sequence so that each enumeration holds a monitor on the given lock object.
 */
using System.Collections.Generic;

namespace DalroVio.Collections;

public static class EnumerableExtension
{
    public static IEnumerable<T> AsLocked<T>(this IEnumerable<T> ie, object @lock)
    {
        return new SafeEnumerable<T>(ie, @lock);
    }
}
