using System;
using System.Windows;

namespace DalroVio.Controls
{
    public static class ClampExtensions
    {
        /// <summary>
        /// The point moved inside the rectangle [minX, maxX] x [minY, maxY].
        /// </summary>
        public static Point Clamp(this Point point, double minX, double maxX, double minY, double maxY)
        {
            return new Point(Math.Max(minX, Math.Min(maxX, point.X)), Math.Max(minY, Math.Min(maxY, point.Y)));
        }
    }
}
