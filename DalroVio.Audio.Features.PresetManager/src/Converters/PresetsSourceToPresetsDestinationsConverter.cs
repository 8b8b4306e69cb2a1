using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converts a memory (only file for now) into the available destinations for it.
    /// </summary>
    [ValueConversion(typeof(SourceOrDestination), typeof(IEnumerable<SourceOrDestination>))]
    public class PresetsSourceToPresetsDestinationsConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetsSourceToPresetsDestinationsConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetsSourceToPresetsDestinationsConverter Default
        {
            get { return PresetsSourceToPresetsDestinationsConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns whatever getAvailableDestinations yields for this source, asked anew on every
        /// conversion. Null or unconvertible sources leave the target unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            SourceOrDestination inSource;

            //gets the source
            if (value != null && value.TryConvertTo(out inSource) && inSource != null)
            {
                return inSource.getAvailableDestinations();
            }
            else
                return Binding.DoNothing;
        }

        /// <summary>
        /// One-way converter; writing back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a collection of presets destinations to a presets source");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetsSourceToPresetsDestinationsConverter _Instance = new PresetsSourceToPresetsDestinationsConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
