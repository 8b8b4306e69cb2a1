/*
 * Shows the one-based user index of any object implementing ISupportGlobalIndex as text, for
 * one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Converters
{
    [ValueConversion(typeof (ISupportGlobalIndex), typeof (string))]
    public class GlobalIndexToIdConverter : IValueConverter
    {
        public static GlobalIndexToIdConverter Default
        {
            get { return Instancer._Instance; }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts as an empty string, so a null or unsupported value clears the target instead
            // of leaving it unchanged.
            string toReturn = string.Empty;
            var channel = value as ISupportGlobalIndex;
            if (channel != null)
            {
                toReturn = channel.GlobalIndexForUser.ToString();
            }
            return toReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion

        private static class Instancer
        {
            internal static readonly GlobalIndexToIdConverter _Instance = new GlobalIndexToIdConverter();
        }
    }
}
