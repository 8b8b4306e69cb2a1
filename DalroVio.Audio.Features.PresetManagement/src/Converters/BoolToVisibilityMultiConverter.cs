/*
 * Turns a pair of bound values, a preset entry and an IPresetManageable, into a visibility that
 * depends only on whether that object allows preset deletion; the conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Audio.Entities.Presets;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManagement.Converters
{

    public class BoolToVisibilityMultiConverter : IMultiValueConverter
    {

        /// <summary>
        /// The nested holder class keeps one shared converter instance, which Default returns to
        /// every caller.
        /// </summary>
        private static class Instancer
        {
            internal static readonly BoolToVisibilityMultiConverter _Instance = new BoolToVisibilityMultiConverter();
        }

        public static BoolToVisibilityMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            PresetEntry pe;
            IPresetManageable device;
            // Exactly two values must be present and both must convert; any other count or a
            // failed conversion returns Binding.DoNothing.
            if (values != null
                && values.Length == 2
                && values[0].TryConvertTo<PresetEntry>(out pe)
                && values[1].TryConvertTo<IPresetManageable>(out device))
            {
                bool public_or_friends = device.CanPresetDelete();
                // Hidden rather than Collapsed keeps the element's layout space when deletion is
                // not allowed.
                return (public_or_friends) ? Visibility.Visible : Visibility.Hidden;
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a PresetEntry+Int value to a boolean");
        }

    }

}
