/*
 * Shows the user-facing number of an ISupportGlobalIndex item as text; ConvertBack throws, so only
 * one-way bindings fit.
 */
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(ISupportGlobalIndex), typeof(string))]
    public class GlobalIndexToIdConverter : IValueConverter
    {
        #region Static properties
        public static GlobalIndexToIdConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starting from an empty string means any value that is not ISupportGlobalIndex, null
            // included, clears the displayed text instead of leaving it unchanged.
            string returnValue = string.Empty;
            ISupportGlobalIndex globalIndex = value as ISupportGlobalIndex;

            if (globalIndex != null)
            {
                // GlobalIndexForUser is shown here rather than GlobalIndex, which the brush
                // converter uses for its palette lookup.
                returnValue = globalIndex.GlobalIndexForUser.ToString();
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly GlobalIndexToIdConverter _Instance = new GlobalIndexToIdConverter();

            #endregion
        }

        #endregion
    }
}
