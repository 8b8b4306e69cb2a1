using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converts a preset entry in a presets list to its index (as in location) + 1
    /// </summary>
    public class PresetEntryIndexMultiConverter : IMultiValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetEntryIndexMultiConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetEntryIndexMultiConverter Default
        {
            get { return PresetEntryIndexMultiConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives the entry's 1-based display position, so index 0 shows 1. An entry missing from
        /// the list gives 0, since IndexOf returns -1. Fewer than two values, or failed
        /// conversions, leave the target unchanged.
        /// </summary>
        public object Convert(object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            IList<PresetEntry> inList;
            PresetEntry inEntry;
            
            //if all values were converted
            if (values != null && values.Length > 1 && values[0].TryConvertTo(out inList) && values[1].TryConvertTo(out inEntry))
            {
                // The number follows list order, so after a reorder it changes only when the
                // binding runs again.
                return inList.IndexOf(inEntry) + 1;
            }
            else
                return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back an integer value into a presets list and a preset entry");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetEntryIndexMultiConverter _Instance = new PresetEntryIndexMultiConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
