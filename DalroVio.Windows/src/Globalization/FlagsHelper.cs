/*
 * Loads a flag image embedded in the assembly for a language or culture code and returns it as the
 * type the caller asks for. GetFlag reduces the code to its last hyphen-separated part, opens the
 * matching embedded PNG, and hands the stream to convertFlag. convertFlag copies the data out, so
 * the result stays usable after GetFlag disposes the stream. A blank code, a missing resource or
 * an unsupported type yields default(T).
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DalroVio.Windows.Globalization
{
    public static class FlagsHelper
    {
        private const string FLAGS_RESOURCE_PATH = "Globalization.Flags";

        private static T convertFlag<T>(Stream resourceStream)
        {
            Type targetType = typeof(T);

            T result;

            // A request for object also gets a GDI+ Bitmap. The second Bitmap copies the pixels
            // because a stream-backed Bitmap needs its stream kept open, and this stream is
            // disposed on return.
            if (targetType == typeof(Bitmap) ||
                targetType == typeof(object))
            {
                using Bitmap bitmap = new Bitmap(resourceStream);
                result = (T)(object)new Bitmap(bitmap);
            }
            else if (typeof(BitmapSource).IsAssignableFrom(targetType) ||
                     typeof(System.Windows.Media.ImageSource).IsAssignableFrom(targetType))
            {
                // OnLoad reads all pixels now, so the frame no longer needs the stream. Freeze
                // makes the frame usable from threads other than the one that created it.
                Freezable bitmapFrame = BitmapFrame.Create(resourceStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                bitmapFrame.Freeze();
                return (T)(object)bitmapFrame;
            }
            else if (targetType == typeof(byte[]))
            {
                using MemoryStream ms = new MemoryStream();
                resourceStream.CopyTo(ms);
                result = (T)(object)ms.ToArray();
            }
            else if (typeof(Stream).IsAssignableFrom(targetType))
            {
                MemoryStream ms = new MemoryStream();
                resourceStream.CopyTo(ms);
                // The stream is rewound so the caller reads from the start. The caller owns and
                // disposes it.
                ms.Position = 0;
                return (T)(object)ms;
            }
            else
            {
                result = default;
            }

            return result;
        }

        private static string normalizeLanguageCode(string languageCode)
        {
            if (string.IsNullOrWhiteSpace(languageCode))
                return null;

            string[] languageCodeParts = languageCode.Split('-');
            // For example, "en-US" gives "us", "zh-Hant-TW" gives "tw", and "FR" with no hyphen
            // gives "fr".
            return (languageCodeParts.Length > 1 ? languageCodeParts[languageCodeParts.Length - 1] : languageCode).ToLowerInvariant();
        }

        private static Stream openFlagResourceStream(string languageCode)
        {
            string resourcePath = FLAGS_RESOURCE_PATH + "." + languageCode + ".png";
            return typeof(FlagsHelper).Assembly.GetManifestResourceStream(resourcePath);
        }

        public static T GetFlag<T>(string languageCode)
        {
            string normalizedLanguageCode = normalizeLanguageCode(languageCode);
            if (string.IsNullOrEmpty(normalizedLanguageCode))
                return default;

            using Stream resourceStream = openFlagResourceStream(normalizedLanguageCode);
            if (resourceStream == null)
                return default;

            return convertFlag<T>(resourceStream);
        }
    }
}
