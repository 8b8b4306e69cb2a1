using DalroVio.Entities;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Maps a global index, or any ISupportGlobalIndex, to one brush of the palette passed as
    /// ConverterParameter, so each amplifier gets a stable colour.
    /// </summary>
    [ValueConversion(typeof(Int32), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class GlobalIndexToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Gets an instance shared by the entire application.
        /// </summary>
        public static GlobalIndexToBrushConverter Default
        {
            // The instance is built by the nested static class, so it is created on first use of
            // Default rather than when the converter type is loaded.
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Prevents a default instance of the GlobalIndexToBrushConverter class from being created.
        /// </summary>
        private GlobalIndexToBrushConverter() { }

        /// <summary>
        /// Coverts an Integer value to its corresponding color based on the template parameter.
        /// </summary>
        /// <param name="value">The integer representing the amplifier index.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">The list of brushes representing the colors to be displayed.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // An ISupportGlobalIndex is taken as-is so a binding can pass the whole item
                // instead of selecting its GlobalIndex property.
                if (value is Int32 || value is ISupportGlobalIndex)
                {
                    Int32 actualValue = value is ISupportGlobalIndex ? ((ISupportGlobalIndex)value).GlobalIndex : (Int32)value;

                    Brush[] brushes = parameter as Brush[];
                    if (brushes != null)
                    {
                        // Wrapping instead of clamping cycles the palette when there are more
                        // indexes than brushes; with 4 brushes, index 5 is expected to land on
                        // brushes[1].
                        Int32 index = actualValue.Wrap(0, brushes.Length - 1);
                        // An empty brush array gives a range of 0 to -1; what Wrap returns then is
                        // not shown here, so the indexing may fail.
                        return brushes[index];
                    }
                }
            }

            // Binding.DoNothing leaves the target's current brush in place instead of clearing it
            // when the input or parameter is unusable.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Always throws a not supported exception since converting back from brush to integer doesn't make sense.
        /// </summary>
        /// <param name="value">The brush representing the displayed color.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <exception cref="NotSupportedException">Thrown once called.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to int");
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly GlobalIndexToBrushConverter _Instance = new GlobalIndexToBrushConverter();
        }
    }
}
