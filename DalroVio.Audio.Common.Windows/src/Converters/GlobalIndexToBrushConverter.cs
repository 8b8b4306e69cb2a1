/*
 * Picks a brush from a palette array passed as the converter parameter. The integer global index
 * comes either from an ISupportGlobalIndex object or from a boxed int. Null values, other types,
 * or a parameter that is not a Brush array leave the target unchanged.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(int), typeof(System.Windows.Media.Brush), ParameterType = typeof(System.Windows.Media.Brush[]))]
    public class GlobalIndexToBrushConverter : IValueConverter
    {
        #region Static properties
        public static GlobalIndexToBrushConverter Default { get => Instancer._Instance; }
        #endregion

        #region Constructors

        private GlobalIndexToBrushConverter()
        {
        }

        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value is int || value is ISupportGlobalIndex)
                {
                    // The interface is checked first, so an object supplies its GlobalIndex and
                    // only a plain int is unboxed.
                    int globalIndex = value is ISupportGlobalIndex ? (value as ISupportGlobalIndex).GlobalIndex : (int)value;
                    System.Windows.Media.Brush[] buffer = parameter as System.Windows.Media.Brush[];

                    if (buffer != null)
                    {
                        // The Wrap result is used directly as the array index, so it has to fall
                        // within 0 to buffer.Length - 1; an empty palette leaves no valid index.
                        int index = globalIndex.Wrap(0, buffer.Length, false);

                        return buffer[index];
                    }
                }
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to int");
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly GlobalIndexToBrushConverter _Instance = new GlobalIndexToBrushConverter();

            #endregion
        }

        #endregion
    }
}
