/*
 * Binding converter that turns a URI or string into an ImageSource with WPF's
 * ImageSourceConverter, falling back to an image given as the converter parameter. One static
 * ImageSourceConverter and one Default instance are shared by all bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(Uri), typeof(ImageSource), ParameterType = typeof(string))]
    [ValueConversion(typeof(Uri), typeof(ImageSource), ParameterType = typeof(ImageSource))]
    public class UriToImageSourceConverter : IValueConverter
    {
        private static readonly ImageSourceConverter m_TypeConverter = new ImageSourceConverter();

        public static UriToImageSourceConverter Default => Instancer._Instance;


        /// <summary>
        /// The parameter may be an ImageSource used as is, or a string or Uri converted like the
        /// main value; any other type, null, or a failed conversion yields null.
        /// </summary>
        private static ImageSource GetFallbackValue(object value)
        {
            try
            {
                if (value is ImageSource)
                {
                    return (ImageSource)value;
                }

                if (value is string || value is Uri)
                {
                    return (ImageSource)m_TypeConverter.ConvertFrom(value);
                }
            }
            catch (Exception) { }

            return null;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    // A conversion exception is swallowed so that a bad source falls back to the
                    // parameter instead of breaking the binding.
                    return m_TypeConverter.ConvertFrom(value);
                }
                catch (Exception) { }
            }

            // With a null or failed value and no usable fallback, DoNothing leaves the target's
            // current value in place.
            return GetFallbackValue(parameter) ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly UriToImageSourceConverter _Instance = new UriToImageSourceConverter();
        }
    }
}
