using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Conversions from GDI+ bitmaps to WPF images.
    /// </summary>
    public static class BitmapExtensions
    {
        /// <summary>
        /// Copies the bitmap into a WPF <see cref="BitmapSource"/> (through PNG, so transparency
        /// is kept); null gives null.
        /// </summary>
        public static BitmapSource ToBitmapSource(this Bitmap? bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return BitmapFrame.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
        }
    }
}
