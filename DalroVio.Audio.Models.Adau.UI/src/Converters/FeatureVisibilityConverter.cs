using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Entities.Features;

namespace DalroVio.Audio.Models.Adau.UI.Converters
{
    /// <summary>
    /// Shows an element only where the device has the feature given as parameter (OttoCanali general
    /// details): the value is the device's answer (true/false) or the codes of the features it has.
    /// </summary>
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class FeatureVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool hasFeature = value switch
            {
                bool answer => answer,
                IEnumerable<FeatureCodes> codes => parameter is FeatureCodes code && codes.Contains(code),
                _ => false
            };
            return hasFeature ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a visibility to a feature");
        }
    }
}
