/*
 * Decides whether a lock indicator is shown for a preset entry. The multi-binding must supply four
 * values in order: the preset list, the entry, the number of locked positions and the device
 * family. If fewer arrive or any conversion fails, Binding.DoNothing leaves the target as it was.
 * The entry counts as locked when its 1-based position is within the locked count and the family
 * does not handle single-preset locking itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Extensions;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converter to determine in which state the preset is
    /// </summary>
    public class LockStatusToVisibilityConverter : IMultiValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="LockStatusToVisibilityConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static LockStatusToVisibilityConverter Default
        {
            get { return LockStatusToVisibilityConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        public object Convert(object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 4)
                return Binding.DoNothing;

            IList<PresetEntry> inList;
            PresetEntry inEntry;

            int inLockedAmount;

            IDeviceFamily deviceFamily;
            
            if (values[0].TryConvertTo(out inList) && values[1].TryConvertTo(out inEntry) && values[2].TryConvertTo(out inLockedAmount) && values[3].TryConvertTo(out deviceFamily))
            {
                // Example: with list [A, B, C] and 2 locked, B has position 2 and is Visible,
                // while C has position 3 and is Hidden. An entry absent from the list gets
                // position 0 from IndexOf's -1. Hidden keeps the indicator's layout space.
                return (inList.IndexOf(inEntry) + 1) <= inLockedAmount && deviceFamily.HandlesSinglePresetLocking == false ? Visibility.Visible : Visibility.Hidden;
            }
            else
                return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets entry");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly LockStatusToVisibilityConverter _Instance = new LockStatusToVisibilityConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
