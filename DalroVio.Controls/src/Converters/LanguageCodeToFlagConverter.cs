/*
 * Turns a bound language code into a flag image and caches the result by the code's text. Convert
 * first asks FlagsHelper for a flag. When none comes back, it draws a 128 by 80 white image with
 * the code written in bold black Arial and converts it with ToBitmapSource. Found and drawn images
 * go into the same dictionary, so later calls with the same code return the stored image.
 */
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Get flag from language code
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class LanguageCodeToFlagConverter : IValueConverter
    {
        /// <summary>
        /// Keyed by the value's ToString text; entries are only added, never removed, so the cache
        /// grows with each distinct code seen.
        /// </summary>
        private Dictionary<string, BitmapSource> m_cache;

        public static LanguageCodeToFlagConverter Default { get { return Instancer._Instance; } }

        private LanguageCodeToFlagConverter()
        {
            m_cache = new Dictionary<string, BitmapSource>();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //test if the value is valid
            if (value == null || value == DependencyProperty.UnsetValue || value.ToString() == null)
                return Binding.DoNothing;

            string countryCode = value.ToString();

            //Use cache if available
            if (m_cache.TryGetValue(countryCode, out var bitmapSource))
                return bitmapSource;

            // Any code that has no cached image, including one that has no flag at all, gets this
            // lookup.
            bitmapSource = FlagsHelper.GetFlag<BitmapSource>(countryCode);

            //generate code image if flag not found
            if (bitmapSource == null)
            {
                int width = 128, height = 80;
                var bitmap = new System.Drawing.Bitmap(width, height);

                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Set rectangle and background
                    graphics.FillRectangle(System.Drawing.Brushes.White, 0, 0, width, height);

                    using (var font = new System.Drawing.Font("Arial",25, System.Drawing.FontStyle.Bold))
                    {
                        // Write code from countryCode
                        graphics.DrawString(countryCode, font, System.Drawing.Brushes.Black, width / 10f, height / 3f);
                    }
                }

                bitmapSource = bitmap.ToBitmapSource();
            }

            m_cache[countryCode] = bitmapSource;

            return bitmapSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        //Singleton implementation
        private static class Instancer
        {
            internal static readonly LanguageCodeToFlagConverter _Instance = new LanguageCodeToFlagConverter();
        }
    }
}
