using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali
{
    /// <summary>
    /// Tooltip text of a channel or equalizer label button in the OttoCanali details: the item's own text;
    /// null gives an empty text.
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class ChannelLabelToolTipHtmlValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("A tooltip text cannot be converted back to its channel");
        }
    }
}
