/*
 * Shows an element when a destination's memory slot type matches that of a reference passed as the
 * converter parameter. When no parameter is given, PwdMemoryFile serves as the reference.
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
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility), ParameterType = typeof(SourceOrDestination))]
    public class PresetsDestinationToVisibilityConverter : IValueConverter
    {
        public static PresetsDestinationToVisibilityConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.TryConvertTo(out SourceOrDestination testPresetsDestination))
            {
                // A missing or unconvertible parameter, or one that converts to null, is replaced
                // by a new reference whose file memory slot has type PwdMemoryFile; this reference
                // is built on every such call.
                if (!parameter.TryConvertTo(out SourceOrDestination fixedPresetsSource) || fixedPresetsSource == null)
                {
                    fixedPresetsSource = new SourceOrDestination() { MemorySlot = new FileMemorySlot() { MemoryType = MemoryTypeEnum.PwdMemoryFile } };
                }

                // A destination that converts to null gives Collapsed here. Example: a
                // MainPwdMemory destination with no parameter is compared against PwdMemoryFile
                // and collapses.
                return testPresetsDestination != null && testPresetsDestination.MemorySlot.MemoryType == fixedPresetsSource.MemorySlot.MemoryType ? Visibility.Visible : Visibility.Collapsed;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
        }

        private static class Instancer
        {
            internal static readonly PresetsDestinationToVisibilityConverter _Instance = new PresetsDestinationToVisibilityConverter();
        }
    }
}
