/*
 * Builds a width-by-height label for a bound value by asking the two shared
 * EnumToWidthHeightAttributeConverter instances for the width and the height, then joining them
 * with pixel units.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Controls.Converters;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class SizeToComboBoxTextConverter : IValueConverter
    {
        #region Singleton

        public static SizeToComboBoxTextConverter Default => Instancer._Instance;

        private SizeToComboBoxTextConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly SizeToComboBoxTextConverter _Instance = new SizeToComboBoxTextConverter();
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object resultWidth = EnumToWidthHeightAttributeConverter.GetWidth.Convert(value, targetType, parameter, culture);
            object resultHeight = EnumToWidthHeightAttributeConverter.GetHeight.Convert(value, targetType, parameter, culture);
            // string.Format prints each result through its ToString, so results of 640 and 480
            // give "640px * 480px"; a null result prints as nothing, giving text such as "px *
            // 480px".
            return string.Format("{0}px * {1}px", resultWidth, resultHeight);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion
    }
}
