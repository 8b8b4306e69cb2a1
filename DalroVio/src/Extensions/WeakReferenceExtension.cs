/*
 * Reads a weak reference's target in one call, returning null when it has been collected or, for
 * the untyped form, is not a T.
 */
using System;

namespace DalroVio.Extensions
{
    public static class WeakReferenceExtension
    {
        public static T GetTarget<T>(this System.WeakReference<T> reference) where T : class
        {
            reference.TryGetTarget(out T target);
            return target;
        }

        public static T GetTarget<T>(this WeakReference reference) where T : class
        {
            return reference.Target as T;
        }
    }
}
