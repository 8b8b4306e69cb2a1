/*
 * Shows an element only while the presets action is SaveCurrentToSlots.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Audio.Extensions;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    /// <summary>
    /// The attribute declares the source and target types for tools; it does not change how
    /// conversion works.
    /// </summary>
    [ValueConversion(typeof(PresetsActions), typeof(Visibility))]
    public class PresetsActionsToVisibilityConverter : IValueConverter
    {
        public static PresetsActionsToVisibilityConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that cannot convert to PresetsActions leaves the target unchanged through
            // Binding.DoNothing.
            if(value.TryConvertTo(out PresetsActions presetsActions))
            {
                // Any other action gives Hidden, which, unlike Collapsed, still reserves the
                // element's layout space.
                return presetsActions == PresetsActions.SaveCurrentToSlots ? Visibility.Visible : Visibility.Hidden;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A visibility cannot be mapped back to an action, so only one-way bindings may use
            // this converter.
            throw new NotSupportedException("Cannot convert back a boolean value to a presets actions");
        }

        private static class Instancer
        {
            internal static readonly PresetsActionsToVisibilityConverter _Instance = new PresetsActionsToVisibilityConverter();
        }
    }
}
