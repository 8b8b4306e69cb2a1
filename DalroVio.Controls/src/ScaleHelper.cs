using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// Applies a horizontal and a vertical <see cref="ScaleProvider"/> (linear, logarithmic...) to points
    /// and rectangles: <c>Transform</c> goes from values to the linear plot space, <c>AntiTransform</c> back.
    /// </summary>
    public static class ScaleHelper
    {
        /// <summary>
        /// Coercion of the scale provider properties: no provider means the linear one.
        /// </summary>
        public static object DefaultCoerceCallback(DependencyObject d, object baseValue)
        {
            return baseValue ?? ScaleProvider.Default;
        }

        public static Point Transform(double x, double y, ScaleProvider horizontal, ScaleProvider vertical)
        {
            return new Point(horizontal.Transform(x), vertical.Transform(y));
        }

        public static Point Transform(Point point, ScaleProvider horizontal, ScaleProvider vertical)
        {
            return Transform(point.X, point.Y, horizontal, vertical);
        }

        public static Rect Transform(Rect rect, ScaleProvider horizontal, ScaleProvider vertical)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }

            return new Rect(Transform(rect.TopLeft, horizontal, vertical), Transform(rect.BottomRight, horizontal, vertical));
        }

        public static Point AntiTransform(Point point, ScaleProvider horizontal, ScaleProvider vertical)
        {
            return new Point(horizontal.AntiTransform(point.X), vertical.AntiTransform(point.Y));
        }

        public static Rect AntiTransform(Rect rect, ScaleProvider horizontal, ScaleProvider vertical)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }

            return new Rect(AntiTransform(rect.TopLeft, horizontal, vertical), AntiTransform(rect.BottomRight, horizontal, vertical));
        }
    }
}
