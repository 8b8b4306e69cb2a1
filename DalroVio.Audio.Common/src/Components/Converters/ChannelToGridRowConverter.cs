/*
 * Maps a channel object implementing ISupportGlobalIndex to a grid row index for WPF bindings,
 * through a shared Default instance. Any other value leaves the binding target untouched, and
 * converting back throws.
 */
using System;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Components.Converters
{
    [ValueConversion(typeof(ISupportGlobalIndex), typeof(int))]
    public class ChannelToGridRowConverter : IValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly ChannelToGridRowConverter _Instance = new ChannelToGridRowConverter();
        }

        /// <summary>
        /// A single shared instance for use in bindings. The constructor is still the implicit
        /// public one, so separate instances can also be made.
        /// </summary>
        public static ChannelToGridRowConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Converts the global index of an <see cref="ISupportGlobalIndex"/> into a grid row, swapping indexes 1 and 2 and doubling the result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is ISupportGlobalIndex)
            {
                int row = ((ISupportGlobalIndex)value).GlobalIndex;

                // Examples: index 0 gives row 0, index 1 gives 4, index 2 gives 2, and index 3
                // gives 6, so rows step by two.
                switch (row)
                {
                    case 1:
                        row = 2;
                        break;
                    case 2:
                        row = 1;
                        break;
                }

                return row * 2;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion
    }
}
