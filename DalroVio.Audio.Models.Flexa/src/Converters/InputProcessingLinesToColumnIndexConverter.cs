/*
 * Computes, for a multi-binding, the column at which an input starts by adding up the mutable
 * channel counts of the input processing lines that come before it. Only Convert does work;
 * ConvertBack throws, and Default returns one shared instance held in a nested static class.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class InputProcessingLinesToColumnIndexConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Property providing the converter instance
        /// </summary>
        public static InputProcessingLinesToColumnIndexConverter Default
        {
            get { return Instancer._Instance; }
        }

        private static class Instancer
        {
            internal static readonly InputProcessingLinesToColumnIndexConverter _Instance = new InputProcessingLinesToColumnIndexConverter();
        }

        public InputProcessingLinesToColumnIndexConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array or any number of values other than four yields column 0.
            if (values != null && values.Length == 4)
            {
                var inputProcessingLines = (values[0] is ICollection<ISignalProcessingLine> ? (values[0] as ICollection<ISignalProcessingLine>).ToList() : null);
                var mainInputOffset = values[1] as int?;
                var inputsCount = values[2] as int?;
                // If the collection, the offset or the count is missing or of another type, for
                // example a value that is not a boxed int, the result is also 0.
                if (inputProcessingLines != null && inputsCount != null && mainInputOffset != null)
                {
                    int columnIndex = 0;
                    // The loop stops at the smallest of the input count, the list length and the
                    // main input offset. For example, offset 2 with lines of 2 and 4 channels
                    // gives 2 + 4 = 6, and offset 0 gives 0.
                    for (var i = 0; i < inputsCount && i < inputProcessingLines.Count && i < mainInputOffset; i++)
                    {
                        var inputProcessing = inputProcessingLines[i] as InputProcessingLine;
                        columnIndex += inputProcessing.MutableChannels.Count;
                    }
                    return columnIndex;
                }
                return 0;
            }
            return 0;
        }


        /// <summary>
        /// is never called
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
