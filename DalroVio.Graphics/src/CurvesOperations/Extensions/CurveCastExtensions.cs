using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations.Extensions;

/// <summary>
/// Reads a curve, or one series of it, as the concrete type it is known to be; null when it is
/// not of that type.
/// </summary>
public static class CurveCastExtensions
{
    public static T As<T>(this IBaseCurve curve) where T : class, IBaseCurve
    {
        return curve as T;
    }

    public static T As<T>(this IPointGenerator generator) where T : class, IPointGenerator
    {
        return generator as T;
    }
}
