/*
 * Copies X and Y between this library's Point and WPF's Point, for single points and for lazy
 * sequences. The binding converter and the point type converter build on these helpers.
 */
using System.Collections.Generic;
using System.Linq;
using WpfPoint = System.Windows.Point;

namespace DalroVio.Graphics.Windows.Extensions
{
    public static class PointExtensions
    {
        public static Point ToGarsalinPoint(this WpfPoint point)
        {
            return new Point(point.X, point.Y);
        }

        /// <summary>
        /// Select runs on each enumeration, so reading the result again converts the points again.
        /// </summary>
        public static IEnumerable<Point> ToGarsalinPoint(this IEnumerable<WpfPoint> points)
        {
            return points.Select(ToGarsalinPoint);
        }

        public static WpfPoint ToWpfPoint(this Point point)
        {
            return new WpfPoint(point.X, point.Y);
        }

        public static IEnumerable<WpfPoint> ToWpfPoint(this IEnumerable<Point> points)
        {
            return points.Select(ToWpfPoint);
        }
    }
}
