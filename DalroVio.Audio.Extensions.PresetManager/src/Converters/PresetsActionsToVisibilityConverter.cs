using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IValueConverter"/> that converts source presets actions to visibility
    /// </summary>
    [ValueConversion(typeof(PresetsActions), typeof(Visibility))]
    public class PresetsActionsToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="PresetsActionsToVisibilityConverter"/>
        /// </summary>
        public static PresetsActionsToVisibilityConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null,
        /// the valid null value is used.</returns>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Any value that does not convert to a PresetsActions leaves the target unchanged.
            if (value.TryConvertTo(out PresetsActions action))
            {
                // Only Store shows the element. Every other action hides it but keeps its layout
                // space.
                return action == PresetsActions.Store ? Visibility.Visible : Visibility.Hidden;
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Use is unsupported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Never return a values</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets actions");
        }

        static class Instancer
        {
            internal static readonly PresetsActionsToVisibilityConverter _Instance = new PresetsActionsToVisibilityConverter();
        }
    }
}
