/*
 * Turns a zero-based integer priority into a localized ordinal text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    [ValueConversion(typeof(int), typeof(string))]
    public class PriorityToTextConverter : IValueConverter
    {
        public static PriorityToTextConverter Default => Instancer._Instance;

        private PriorityToTextConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int priority)
            {
                // Adds one because priorities start at zero, so priority 0 looks up the ordinal
                // key for 1. The key is built from this module's localization source and resolved
                // through the localization manager.
                return LocalizationManager.GetResource<string>(BaseTextKeys.GetOrdinalNumberKey(priority + 1, true, Helper.LocalizationSource));
            }

            // Non-int values, null included, leave the target unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly PriorityToTextConverter _Instance = new PriorityToTextConverter();
        }
    }
}
