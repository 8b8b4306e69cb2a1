/*
 * Converts rectangles between WPF's Rect and this library's Rect, and measures how far a WPF
 * rectangle reaches from the origin.
 */
using DalroVio.Extensions;
using PrivomexRect = DalroVio.Graphics.Rect;
using WpfRect = System.Windows.Rect;
using WpfSize = System.Windows.Size;

namespace DalroVio.Graphics.Windows.Extensions
{
    public static class RectExtensions
    {
        /// <summary>
        /// The extent runs from (0,0) to the far corner. For example, X 10, Y 20, width 30 and
        /// height 40 give a size of 40 by 60. Right and Bottom pass through ClampMin(0) before the
        /// size is built.
        /// </summary>
        public static WpfSize GetExtent(this WpfRect bounds)
        {
            var right = bounds.Right.ClampMin(0);
            var bottom = bounds.Bottom.ClampMin(0);
            return new WpfSize(right, bottom);
        }

        public static PrivomexRect ToGarsalinRect(this WpfRect rect)
        {
            // An empty rectangle maps to the other type's Empty instead of having its fields
            // copied, because WPF's Empty holds an infinite position and a negative-infinite size.
            if (!rect.IsEmpty)
                return new PrivomexRect(rect.X, rect.Y, rect.Width, rect.Height);

            return PrivomexRect.Empty;
        }

        public static WpfRect ToWpfRect(this PrivomexRect rect)
        {
            if (!rect.IsEmpty)
                return new WpfRect(rect.X, rect.Y, rect.Width, rect.Height);

            return WpfRect.Empty;
        }
    }
}
