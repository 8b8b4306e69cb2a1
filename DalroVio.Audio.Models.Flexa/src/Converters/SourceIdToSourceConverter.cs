using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Windows.Data;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class SourceIdToSourceConverter : IValueConverter
    {
        #region Singleton

        public static SourceIdToSourceConverter Default => Instancer._Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceIdToSourceConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private SourceIdToSourceConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly SourceIdToSourceConverter _Instance = new SourceIdToSourceConverter();
        }

        #endregion

        #region IValueConverter Implementation

        /// <summary>
        /// Converts a value from input id to a source model
        /// </summary>
        /// <param name="value">Currently selected source id</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Converter parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Selected source model</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                var id = (int) value;
                // The candidate sources come in through the converter parameter, not through a
                // binding, so a missing or wrong-typed parameter leaves the target unchanged.
                var sources = parameter as IEnumerable<ISignalSource>;
                if (sources != null)
                {
                    // If no source matches the id, the result is null, which clears the selection.
                    // With duplicate ids the first match wins.
                    return sources.FirstOrDefault(x => x.AbsoluteId == id);
                }
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value from source model to input id
        /// </summary>
        /// <param name="value">Selected source model</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Converter parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Input id</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var source = value as ISignalSource;
            // Null or a non-source value converts back to -1, which this converter's Convert never
            // matches to any source.
            return source != null ? source.AbsoluteId : -1;
        }
        #endregion
    }
}
