/*
 * Turns a SourceOrDestination binding value into a boolean. The result is true when the value's
 * memory type equals the memory type of the converter parameter, and the parameter falls back to
 * File. One shared instance is exposed through Default, and backward conversion is not supported.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(bool), ParameterType = typeof(SourceOrDestination))]
    public class PresetSourceToBooleanConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly PresetSourceToBooleanConverter _Instance = new PresetSourceToBooleanConverter();
        }

        public static PresetSourceToBooleanConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or one that does not convert to a non-null token, leaves the target
            // untouched through Binding.DoNothing.
            if (value != null && value.TryConvertTo(out SourceOrDestination sourceOrDestinationToken) && sourceOrDestinationToken != null)
            {
                if (!parameter.TryConvertTo(out SourceOrDestination parameterSourceOrDestinationToken) || parameterSourceOrDestinationToken == null)
                {
                    // With no usable parameter, the comparison is against a File slot. A File
                    // source then yields true and a Preset source yields false.
                    parameterSourceOrDestinationToken = new SourceOrDestination { MemorySlot = new FileMemorySlot { MemoryType = MemoryTypeEnum.File } };
                }

                return sourceOrDestinationToken.MemorySlot.MemoryType == parameterSourceOrDestinationToken.MemorySlot.MemoryType;
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Any two-way binding on this converter throws when the target pushes a value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a boolean value to a presets source");
    }
}
