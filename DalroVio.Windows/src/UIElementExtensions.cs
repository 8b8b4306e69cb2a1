using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DalroVio.Windows
{
    /// <summary>
    /// Snapshots of elements as they are on screen.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// A brush painting a snapshot of <paramref name="element"/> taken now, at its rendered
        /// size and at the screen's 96 dpi; later changes of the element do not show in it.
        /// </summary>
        public static ImageBrush ToImageBrush(this UIElement element)
        {
            var size = element.RenderSize;
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)), 96, 96, PixelFormats.Pbgra32);

            // The element is drawn through a VisualBrush, so its offset inside its parent does not
            // move the picture inside the bitmap.
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(element), null, new Rect(new Point(), size));
            }
            bitmap.Render(visual);
            bitmap.Freeze();
            return new ImageBrush(bitmap);
        }

        /// <summary>
        /// The topmost visual under <paramref name="point"/> (in <paramref name="element"/>'s coordinates)
        /// that is a <typeparamref name="T"/>, as its hit-test result; null when no such visual is there.
        /// </summary>
        public static HitTestResult HitTest<T>(this UIElement element, Point point) where T : DependencyObject
        {
            return VisualTreeHelper.HitTest<T>(element, point);
        }
    }
}
