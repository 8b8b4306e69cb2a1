using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IMultiValueConverter"/> that converts presets list, presets entry and preset locking mode to visibility
    /// </summary>
    public class LockStatusToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="LockStatusToVisibilityConverter"/>
        /// </summary>
        public static LockStatusToVisibilityConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value.</returns>
        public object? Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // The length check allows two values, but values[2] and values[3] are read as well, so
            // the binding must supply four. The slot mask, the position and the family must all
            // convert, or nothing changes.
            if (values != null &&
                values.Length > 1 &&
                values[0].TryConvertTo(out IList<PresetEntry>? list) &&
                values[1].TryConvertTo(out PresetEntry? preset) &&
                values[2].TryConvertTo(out int lockingMask)  &&
                values[3].TryConvertTo(out IDeviceFamily? supportedFamily))
            {
                // The one-based slot number is compared with lockingMask as a count of leading
                // slots. With lockingMask 3, slots 1 to 3 show and slot 4 is hidden. A preset
                // missing from the list gets IndexOf -1, giving 0, which is always within any
                // non-negative mask. Families that handle single-preset locking never show this
                // indicator.
                return (list.IndexOf(preset) + 1)<= lockingMask && !supportedFamily.HandlesSinglePresetLocking ? Visibility.Visible: Visibility.Hidden;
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
        /// <returns>Never return a value</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object?[]? ConvertBack(object? value, Type[] targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets entry");
        }

        static class Instancer
        {
            internal static readonly LockStatusToVisibilityConverter _Instance = new LockStatusToVisibilityConverter();
        }
    }
}
