/*
 * Extension helpers that build frozen WPF BitmapImages from bytes or streams, encode images back
 * to PNG bytes, and compare two images by those PNG encodings. IsEqual depends on ToBytes, which
 * returns an empty array instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace DalroVio.Audio.Common.Windows.Extensions
{
    public static class BitmapImageExtensions
    {
        public static bool IsEqual(this BitmapImage image1, BitmapImage image2)
        {
            // Any null argument gives false, even when both are null.
            if (image1 == null || image2 == null)
            {
                return false;
            }

            // Images are compared by their PNG re-encoding, not by reference or source bytes.
            return Enumerable.SequenceEqual(image1.ToBytes(), image2.ToBytes());
        }

        public static BitmapImage ToBitmapImage(this byte[] imageBytes)
        {
            // Disposing the stream after return works because the OnLoad cache option below reads
            // the whole stream during EndInit.
            using (MemoryStream stream = new MemoryStream(imageBytes))
            {
                return stream.ToBitmapImage();
            }
        }

        public static BitmapImage ToBitmapImage(this Stream imageStream)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = imageStream;
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.EndInit();
            // Freezing makes the image read-only so it can be used from threads other than the one
            // that created it.
            bi.Freeze();

            return bi;
        }

        public static byte[] ToBytes(this BitmapImage image)
        {
            // Stays empty for a null image or when encoding throws; the exception is swallowed.
            byte[] data = new byte[] { };
            if (image != null)
            {
                try
                {
                    var encoder = new PngBitmapEncoder();

                    encoder.Frames.Add(BitmapFrame.Create(image));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        encoder.Save(ms);
                        data = ms.ToArray();
                    }

                    return data;
                }
                catch (Exception)
                {
                }
            }

            return data;
        }
    }
}
