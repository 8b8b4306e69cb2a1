using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Windows.Utilities
{
    /// <summary>
    /// Resizes picture files (any format the imaging decoders read) and writes them in the format their
    /// extension names (PNG when the extension names none of the others).
    /// </summary>
    public static class ImagesHelper
    {
        /// <summary>
        /// Writes the picture at <paramref name="sourcePath"/> to <paramref name="destinationPath"/>, resized to
        /// <paramref name="width"/> x <paramref name="height"/> pixels. Returns false, and logs why, when the source
        /// cannot be read or the destination cannot be written.
        /// </summary>
        public static bool ResizeImage(string sourcePath, string destinationPath, int width, int height)
        {
            try
            {
                var source = Load(sourcePath);
                Save(new TransformedBitmap(source, new ScaleTransform((double)width / source.PixelWidth, (double)height / source.PixelHeight)), destinationPath);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage());
                return false;
            }
        }

        /// <summary>
        /// Scales the picture at <paramref name="path"/> in place, keeping its proportions, so that it fits in
        /// <paramref name="maxWidth"/> x <paramref name="maxHeight"/> pixels.
        /// </summary>
        public static void ScaleImage(string path, int maxWidth, int maxHeight)
        {
            var source = Load(path);
            var scale = Math.Min((double)maxWidth / source.PixelWidth, (double)maxHeight / source.PixelHeight);
            Save(new TransformedBitmap(source, new ScaleTransform(scale, scale)), path);
        }

        private static BitmapSource Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                // OnLoad reads the whole picture now, so the file may be overwritten afterwards.
                return BitmapFrame.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            }
        }

        private static void Save(BitmapSource image, string path)
        {
            BitmapEncoder encoder;
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                default:
                    encoder = new PngBitmapEncoder();
                    break;
            }

            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = File.Create(path))
            {
                encoder.Save(stream);
            }
        }
    }
}
