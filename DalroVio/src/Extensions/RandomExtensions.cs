/*
 * Picks a random item from a sequence, either with a given Random or, through the Random and
 * RandomOrDefault extensions, with Random.Shared. Sequences that are not already collections are
 * first copied into a List. Every path ends in the ICollection overload of NextItem, which throws
 * on an empty collection, while the OrDefault variants return default instead.
 */
using System.Runtime.CompilerServices;

namespace DalroVio.Extensions;

public static class RandomExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static Random getRandom() => System.Random.Shared;

    public static T NextItem<T>(this Random random, IEnumerable<T> enumerable)
    {
        if (enumerable is ICollection<T> collection)
        {
            return random.NextItem(collection);
        }

        var total = enumerable.ToList();
        // A List<T> argument binds to the more specific ICollection overload, so this does not
        // call back into itself.
        return random.NextItem(total);
    }

    public static T NextItem<T>(this Random random, ICollection<T> collection)
    {
        if (collection.Count == 0)
        {
            throw new InvalidOperationException("Empty collection");
        }

        // Next excludes its upper bound, so for three items the index is 0, 1 or 2.
        var index = random.Next(0, collection.Count);
        return collection.ElementAt(index);
    }

    public static T? NextItemOrDefault<T>(this Random random, IEnumerable<T> enumerable)
    {
        if (enumerable is ICollection<T> collection)
        {
            return random.NextItemOrDefault(collection);
        }

        var total = enumerable.ToList();
        return random.NextItemOrDefault(total);
    }

    public static T? NextItemOrDefault<T>(this Random random, ICollection<T> collection)
    {
        if (collection.Count == 0)
        {
            return default;
        }

        return random.NextItem(collection);
    }

    /// <summary>
    /// Maps [0, 1) onto [-1, 1): 0.75 gives 0.5, 0 gives -1.
    /// </summary>
    public static double NextSignedDouble(this Random random) => random.NextDouble() * 2 - 1;

    public static T Random<T>(this IEnumerable<T> enumerable) => getRandom().NextItem(enumerable);
    public static T Random<T>(this ICollection<T> collection) => getRandom().NextItem(collection);

    public static T? RandomOrDefault<T>(this IEnumerable<T> enumerable) => getRandom().NextItemOrDefault(enumerable);
    public static T? RandomOrDefault<T>(this ICollection<T> collection) => getRandom().NextItemOrDefault(collection);
}
