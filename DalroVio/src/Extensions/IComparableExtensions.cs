/*
 * Clamping helpers keep a value within bounds using CompareTo, in non-generic forms returning
 * object? and generic forms returning T. A value equal to a bound is returned as is, and only the
 * generic Clamp checks that min does not exceed max.
 */
namespace DalroVio.Extensions;

public static class IComparableExtensions
{
    public static object? Clamp(this IComparable current, IComparable min, IComparable max)
    {
        // There is no min-versus-max check here: with min 5 and max 1, a current of 3 is not below
        // 5 and not at most 1, so max 1 is returned.
        if (current.CompareTo(min) < 0)
        {
            return min;
        }
        else if (current.CompareTo(max) <= 0)
        {
            return current;
        }
        else
        {
            return max;
        }
    }

    public static object? ClampMin(this IComparable current, IComparable min)
    {
        if (current.CompareTo(min) >= 0)
        {
            return current;
        }
        else
        {
            return min;
        }
    }

    public static object? ClampMax(this IComparable current, IComparable max)
    {
        if (current.CompareTo(max) <= 0)
        {
            return current;
        }
        else
        {
            return max;
        }
    }

    public static T Clamp<T>(this T current, T min, T max) where T : IComparable<T>, IComparable
    {
        // Equal bounds are allowed, so min 2 and max 2 pass this check and every value clamps to
        // 2.
        if (max.CompareTo(min) < 0)
        {
            throw new InvalidOperationException("The minimum value cannot be greater than the maximum value");
        }

        if (current.CompareTo(min) < 0)
        {
            return min;
        }
        else if (current.CompareTo(max) <= 0)
        {
            return current;
        }
        else
        {
            return max;
        }
    }

    public static T ClampMin<T>(this T current, T min) where T : IComparable<T>, IComparable
    {
        if (current.CompareTo(min) >= 0)
        {
            return current;
        }
        else
        {
            return min;
        }
    }

    public static T ClampMax<T>(this T current, T max) where T : IComparable<T>, IComparable
    {
        if (current.CompareTo(max) <= 0)
        {
            return current;
        }
        else
        {
            return max;
        }
    }
}
