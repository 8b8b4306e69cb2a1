/*
 * Matches a bound source's memory type against the source passed as converter parameter and
 * returns Visible on a match, Collapsed otherwise. A missing or unusable parameter makes File the
 * memory type to match. A null value returns Binding.DoNothing instead of Collapsed, so the
 * element keeps its visibility until a source is bound.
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
    /// Converts a source in a collection of available sources to a visibility satus (default collapsed).
    /// </summary>
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility), ParameterType = typeof(SourceOrDestination))]
    public class PresetsSourceToVisibilityConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetsSourceToVisibilityConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetsSourceToVisibilityConverter Default
        {
            get { return PresetsSourceToVisibilityConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            SourceOrDestination sourceOrDestination;
            // All three checks guard the MemorySlot access below: a null value, a failed
            // conversion or a null result skips it and returns DoNothing.
            if (value != null && value.TryConvertTo(out sourceOrDestination) && sourceOrDestination != null)
            {
                SourceOrDestination binded;
                if (!parameter.TryConvertTo(out binded) || binded == null)
                {
                    // Default comparison target is a file memory slot, so with no parameter only
                    // file sources are shown. Example: a File source gives Visible, and a DSP4
                    // source gives Collapsed.
                    binded = new SourceOrDestination() { MemorySlot = new FileMemorySlot() { MemoryType = MemoryTypeEnum.File } };
                }
                return sourceOrDestination.MemorySlot.MemoryType == binded.MemorySlot.MemoryType ? Visibility.Visible : Visibility.Collapsed;
            }
            else
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets source");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetsSourceToVisibilityConverter _Instance = new PresetsSourceToVisibilityConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
