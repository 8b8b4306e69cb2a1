/*
 * Shows an element when a presets source's memory slot type equals that of a reference passed as
 * the converter parameter, defaulting to PwdMemoryFile. It follows the same steps as
 * PresetsDestinationToVisibilityConverter, except that a null or unconvertible source gives
 * Binding.DoNothing instead of Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.CustomModels;
using DalroVio.Audio.Extensions;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility), ParameterType = typeof(SourceOrDestination))]
    public class PresetsSourceToVisibilityConverter : IValueConverter
    {
        public static PresetsSourceToVisibilityConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.TryConvertTo(out SourceOrDestination testPresetsSource) && testPresetsSource != null)
            {
                // No parameter, an unconvertible one, or one converting to null falls back to a
                // new reference with a PwdMemoryFile slot, built on each call.
                if (!parameter.TryConvertTo(out SourceOrDestination fixedPresetsSource) || fixedPresetsSource == null)
                {
                    fixedPresetsSource = new SourceOrDestination() { MemorySlot = new FileMemorySlot() { MemoryType = MemoryTypeEnum.PwdMemoryFile } };
                }

                // Example: a PwdMemoryFile source without a parameter is Visible, but with a
                // parameter whose slot type is MainPwdMemory it is Collapsed.
                return testPresetsSource.MemorySlot.MemoryType == fixedPresetsSource.MemorySlot.MemoryType ? Visibility.Visible : Visibility.Collapsed;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets source");
        }

        private static class Instancer
        {
            internal static readonly PresetsSourceToVisibilityConverter _Instance = new PresetsSourceToVisibilityConverter();
        }
    }
}
