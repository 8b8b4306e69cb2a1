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
                    // The Bitmap is copied from a temporary image while the stream is open, so it
                    // does not depend on the stream, which is disposed right after the using block.
                    using (Image _tmp = Image.FromStream(_ms))
                    {
                        decodedImage = new Bitmap(_tmp);
                    }
                }
            }

            return decodedImage;
        }
    }
}
