using System;
using System.Drawing;
using System.IO;

namespace it.aldalia.Util
{
    public static class ImageDecoder
    {
        /// <summary>
        /// Returns null for null or empty input; invalid Base64 makes FromBase64String throw a
        /// FormatException.
        /// </summary>
        public static Image DecodeImage(string encodedImage)
        {
            Image decodedImage =  null;

            if (encodedImage != null && encodedImage != string.Empty)
            {
                byte[] imageToByteConvert = Convert.FromBase64String(encodedImage);

                using (MemoryStream _ms = new MemoryStream(imageToByteConvert))
                {
                    // The Bitmap is built while the stream is open, and the stream is disposed
                    // right after the using block.
                    decodedImage = new Bitmap(_ms);
                }
            }

            return decodedImage;
        }
    }
}
