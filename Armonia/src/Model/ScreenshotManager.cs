using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Armonia.Model
{
    /// <summary>
    /// Saves a picture of a window as a PNG file, scaled, at the given resolution: the preview the project files
    /// carry.
    /// </summary>
    public static class ScreenshotManager
    {
        /// <summary>
        /// Renders the window's content at <paramref name="scale"/> of its size and writes it to
        /// <paramref name="outputPath"/> as a PNG of <paramref name="dpi"/> dots per inch.
        /// </summary>
        public static void Take(Window window, string outputPath, double scale, int dpi)
        {
            var content = (window.Content as Visual) ?? window;
            var size = (content as FrameworkElement)?.RenderSize ?? window.RenderSize;
            var width = Math.Max(1, (int)Math.Ceiling(size.Width * scale * dpi / 96.0));
            var height = Math.Max(1, (int)Math.Ceiling(size.Height * scale * dpi / 96.0));

            var drawing = new DrawingVisual();
            using (var context = drawing.RenderOpen())
            {
                context.PushTransform(new ScaleTransform(scale, scale));
                context.DrawRectangle(new VisualBrush(content), null, new Rect(new Point(0, 0), size));
            }

            var bitmap = new RenderTargetBitmap(width, height, dpi, dpi, PixelFormats.Pbgra32);
            bitmap.Render(drawing);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(outputPath))
            {
                encoder.Save(stream);
            }
        }
    }
}
