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
    /// <see cref="IMultiValueConverter"/> that converts source or destination to visibility
    /// </summary>
    public class LockingVisibilityMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="LockingVisibilityMultiConverter"/>
        /// </summary>
        public static LockingVisibilityMultiConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" />or the default value.
        /// </returns>
        public object? Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // It starts as not allowed. Without a valid source or destination in values[0], the
            // result is always Collapsed, whatever the family is.
            var allowed = false;
            if (
                values[0] != null &&
                values[0]!.TryConvertTo(out SourceOrDestination? sourceOrDestination) &&
                sourceOrDestination != null)
            {
                // Only slots whose memory type is DCellOCPreset can show locking.
                allowed = sourceOrDestination.MemorySlot.MemoryType == MemoryTypeEnum.DCellOCPreset;
            }

            // If values[1] is not a device family, this check is skipped and the memory-type
            // result alone decides. A family can only narrow the result, never widen it.
            if (values[1] is IDeviceFamily deviceFamily)
                allowed &= deviceFamily.HandlesPresetLocking;

            // Collapsed, unlike the Hidden used by the other converters, so the element gives up
            // its layout space.
            return allowed ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Use is unsupported
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Never return a value</returns>
        /// <exception cref="NotSupportedException"/>
        public object?[]? ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot perform backward conversion from visibility to original values");
        }

        static class Instancer
        {
            internal static readonly LockingVisibilityMultiConverter _Instance = new LockingVisibilityMultiConverter();
        }
    }
}
