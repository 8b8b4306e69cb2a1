/*
 * Shows the password management control only when the bound SourceOrDestination refers to a DSP4
 * memory slot, and collapses it for every other memory type.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    /// <summary>
    /// Converts the type of memory in a <see cref="SourceOrDestination"/> to the visilility of the password management control.
    /// </summary>
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility))]
    public class PresetsDestinationToPwdMgmtVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance; the converter keeps no state, so every binding can use it.
        /// </summary>
        public static PresetsDestinationToPwdMgmtVisibilityConverter Default
        {
            get { return PresetsDestinationToPwdMgmtVisibilityConverter.Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            SourceOrDestination inDest;

            // A null value, a failed conversion or a null result returns Binding.DoNothing,
            // leaving the control's current visibility untouched.
            if (value != null && value.TryConvertTo(out inDest) && inDest != null)
            {
                // Collapsed, unlike Hidden, releases the control's layout space.
                return inDest.MemorySlot.MemoryType == MemoryTypeEnum.DSP4 ? Visibility.Visible : Visibility.Collapsed;
            }
            else
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: writing a visibility back throws NotSupportedException.
            throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
        }

        private static class Instancer
        {
            internal static readonly PresetsDestinationToPwdMgmtVisibilityConverter _Instance = new PresetsDestinationToPwdMgmtVisibilityConverter();
        }
    }
}
