using DalroVio.Controls.Models;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(Enum), typeof(Brush),
        ParameterType = typeof(IEnumerable<Brush>))]
    /// <summary>
    /// Converter which abstracts the provided <see cref="Enum"/> value converting it to a <see cref="Brush"/> using the brushes provided in the parameter.
    /// Each brush represents an enum simple value, in the order of the definition of the enums.
    /// </summary>
    public class EnumToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static EnumToBrushConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Returns the <see cref="Brush"/> of the parameter represented by the enum parsed in the value, where the <see cref="Brush"/> index (from the parameter object) is determined by the index of the enum parsed in the value (see second method description).
        /// The method firsts determines the index of the <see cref="Enum"/> parsed in the value, in the enum set.
        /// If the enum is found, the resulting brush is determined by seeking the brush, at the specific index (found in the first part), in the <see cref="Brush"/> enumerable provided in the parameter.
        /// If the parameter is a collection of <see cref="EnumBrushThreshold"/> instances, the brush of the threshold matching the enum value is returned.
        /// 
        /// The method may return <see cref="Brushes.Purple"/>, if no brushes have been found (in case the enum value has not been found).
        /// </summary>
        /// <param name="value">Enum value which will be parsed and from which the indexes are determined.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">An enumerable of <see cref="Brush"/> where the item returned is represented by the index of the enum parsed in the method.</param>
        /// <param name="culture">This value is not used</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum enumValue)
            {
                // A brush collection is checked before thresholds, so a parameter matching both is
                // treated as a brush list.
                if (parameter is IEnumerable<Brush> brushes)
                {
                    //Since the Enum enum usually does not contians values which cannot be ordered numeric-wise increasingly (via the value numeric), the Linq order operator (by value) is not executed,
                    //as we are not able to determine whether these are indeed ordered or not. As a consequence, the raw value is fetched, meaning that the index is order by definition.
                    IList<Brush> brushesList = brushes.AsList();
                    // Enum.GetValues returns members sorted by their underlying value. For an enum
                    // declared out of numeric order, the brush index therefore follows numeric
                    // order rather than declaration order.
                    var toIndex = Enum.GetValues(enumValue.GetType()).Cast<Enum>().AsList().IndexOf(0, enumValue)
                        .Wrap(0, brushesList.Count, false);

                    return brushesList.ElementAt(toIndex);
                }
                // The first threshold whose Value equals the enum wins. With no match the fallback
                // brush is returned.
                if(parameter is IEnumerable<EnumBrushThreshold> thresholds)
                    return thresholds.FirstOrDefault(x => Equals(x.Value, enumValue))?.Brush 
                        ?? Brushes.Purple;

                // Any other parameter, null included, gives the fallback brush rather than leaving
                // the target unchanged.
                return Brushes.Purple;
            }

            //No enum provided, no conversion to be done (invalid system state)
            return Binding.DoNothing;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(string.Format("Cannot convert back from {0} to {1}", typeof(Brush).Name, typeof(Enum).Name));
        }

        #region Instancer
        private static class Instancer
        {
            internal static readonly EnumToBrushConverter _Instance = new EnumToBrushConverter();
        }
        #endregion
    }
}
