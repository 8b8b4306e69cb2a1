/*
 * Maps a zero-based index, read from an int, a uint or an ISupportGlobalIndex, to a one-character
 * string counted from 'A'. A numeric parameter shifts the result. Null or unsupported values yield
 * Binding.DoNothing.
 */
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(int), typeof(string))]
    public class GlobalIndexToLetterConverter : IValueConverter
    {
        #region Singleton implementation

        public static GlobalIndexToLetterConverter Default => Instancer._Instance;

        private static class Instancer
        {
            static Instancer()
            {
            }

            internal static readonly GlobalIndexToLetterConverter _Instance = new GlobalIndexToLetterConverter();
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }

            // 65 is the character code of 'A', so index 0 maps to "A".
            int charCode = 65;

            // Get value from binding
            switch (value)
            {
                // For example, index 2 gives 67, which is "C".
                case int index:
                    charCode += index;
                    break;
                case uint index:
                    // The uint is cast without a range check before being added.
                    charCode += (int)index;
                    break;
                case ISupportGlobalIndex valueGlobalIndex:
                    charCode += valueGlobalIndex.GlobalIndex;
                    break;
                default:
                    return Binding.DoNothing;
            }

            // Get parameter index converter value
            switch (parameter)
            {
                case int paramterIndex:
                    charCode += paramterIndex;
                    break;
                case uint paramterIndex:
                    charCode += (int)paramterIndex;
                    break;
                case string paramterValue:
                    if (int.TryParse(paramterValue, out int parameterInt))
                    {
                        charCode += parameterInt;
                    }
                    break;
            }

            // Only sums from 65 to 90 give the letters A to Z. Index 26 with no offset gives 91,
            // which is "[".
            return ((Char)charCode).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to int");
        }
    }
}
