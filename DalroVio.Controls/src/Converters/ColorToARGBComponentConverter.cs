/*
 * Splits a color into one channel for binding and rebuilds the color when that channel is edited.
 * The converter parameter names the channel as A, R or G, case-insensitively; anything else means
 * B, and an empty or missing parameter means A. Convert must run on an instance before
 * ConvertBack, because ConvertBack fills the other three channels from the color that Convert
 * cached; otherwise the cache holds default(Color).
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class ColorToARGBComponentConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly ColorToARGBComponentConverter _Instance = new ColorToARGBComponentConverter();
        }
        public static ColorToARGBComponentConverter Default => new ColorToARGBComponentConverter();

        /// <summary>
        /// The last converted colour is stored so that ConvertBack can change one channel while
        /// keeping the other three. The state is per instance, and each access to Default returns
        /// a new instance with its own cache.
        /// </summary>
        private Color m_CachedColor;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                string argbComponent = parameter as string;
                if (String.IsNullOrEmpty(argbComponent))
                    argbComponent = "A";
                else
                    argbComponent = argbComponent.ToUpper();

                // A non-null value that is not a Color throws InvalidCastException here.
                m_CachedColor = (Color)value;

                if (argbComponent.Equals("A"))
                    return m_CachedColor.A;
                else if (argbComponent.Equals("R"))
                    return m_CachedColor.R;
                else if (argbComponent.Equals("G"))
                    return m_CachedColor.G;
                else
                    return m_CachedColor.B;
            }
            else
            {
                m_CachedColor = Colors.White;
                // Null input caches white and returns the int 255, whereas real channels are
                // returned as bytes.
                return 255;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string argbComponent = parameter as string;
            if (String.IsNullOrEmpty(argbComponent))
                argbComponent = "A";
            else
                argbComponent = argbComponent.ToUpper();

            // The incoming value must be a boxed double; a fractional value is truncated by the
            // byte cast, so 128.7 becomes 128.
            double intConver = (double)value;

            if (argbComponent == "A")
            {
                // Each branch stores the rebuilt color before returning it, so edits to several
                // channels in a row build on one another.
                return m_CachedColor = Color.FromArgb((byte)intConver, m_CachedColor.R, m_CachedColor.G, m_CachedColor.B);

            }
            else if (argbComponent == "R")
            {
                return m_CachedColor = Color.FromArgb(m_CachedColor.A, (byte)intConver, m_CachedColor.G, m_CachedColor.B);
            }
            else if (argbComponent == "G")
            {
                return m_CachedColor = Color.FromArgb(m_CachedColor.A, m_CachedColor.R, (byte)intConver, m_CachedColor.B);
            }
            else
            {
                return m_CachedColor = Color.FromArgb(m_CachedColor.A, m_CachedColor.R, m_CachedColor.G, (byte)intConver);
            }
        }
    }
}
