/*
 * Shows an element when the bound destination uses the same memory type as the destination given
 * as converter parameter, and collapses it otherwise. Without a usable parameter the comparison
 * falls back to a File memory slot, so the element then appears only for file destinations. Values
 * that do not convert to SourceOrDestination return Binding.DoNothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converts a destination in a collection of available destinations to a visibility status (default collapsed).
    /// </summary>
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility), ParameterType = typeof(SourceOrDestination))]
    public class PresetsDestinationToVisibilityConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetsDestinationToVisibilityConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetsDestinationToVisibilityConverter Default
        {
            get { return PresetsDestinationToVisibilityConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            SourceOrDestination inDest;
            if (value.TryConvertTo(out inDest))
            {
                SourceOrDestination binded;
                // The parameter is replaced when it is missing, of another type or null, so the
                // conversion does not fail.
                if (!parameter.TryConvertTo(out binded) || binded == null)
                {
                    binded = new SourceOrDestination() { MemorySlot = new FileMemorySlot() { MemoryType = MemoryTypeEnum.File } };
                }
                // A value that converts but is null yields Collapsed here, not DoNothing. Example:
                // a DSP4 destination with no parameter compares DSP4 to File and collapses.
                return inDest != null && inDest.MemorySlot.MemoryType == binded.MemorySlot.MemoryType ? Visibility.Visible : Visibility.Collapsed;
            }
            else
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the forward direction is supported.
            throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetsDestinationToVisibilityConverter _Instance = new PresetsDestinationToVisibilityConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
