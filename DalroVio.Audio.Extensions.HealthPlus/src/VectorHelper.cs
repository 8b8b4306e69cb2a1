using System;
using System.Numerics;

namespace DalroVio.Audio.Extensions.HealthPlus
{
    /// <summary>
    /// Vector geometry used to compare cabinet orientations.
    /// </summary>
    public static class VectorHelper
    {
        /// <summary>
        /// Angle between two vectors, in radians (0..PI). The cosine is clamped to -1..1 so
        /// rounding on nearly parallel vectors gives 0 or PI instead of NaN.
        /// </summary>
        public static double Angle(Vector3 a, Vector3 b)
        {
            double cos = Vector3.Dot(a, b) / ((double)a.Length() * b.Length());
            return Math.Acos(Math.Clamp(cos, -1.0, 1.0));
        }
    }
}
