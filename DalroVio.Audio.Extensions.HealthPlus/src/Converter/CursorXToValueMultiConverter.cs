/*
 * Looks up the Y value of the chart point whose X, truncated to int, equals the bound cursor
 * index. It then formats that value through AdjustGraphicValuesFromParameterConverter, passing the
 * third bound value as that converter's parameter. With the "isnan" parameter it instead returns
 * whether no usable value was found. The private constructor leaves Default as the only instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Entities;
using DalroVio.Graphics;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class CursorXToValueMultiConverter : IMultiValueConverter
    {
        public static CursorXToValueMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        private CursorXToValueMultiConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 3) return Binding.DoNothing;

            // An index that is not a boxed int becomes 0.
            int index = (values[0] as int?).GetValueOrDefault();
            double value;
            IEnumerable pointsRaw = values[1] as IEnumerable;
            if (pointsRaw != null)
            {
                // OfType skips null entries, so reading Value is safe. Because X is truncated,
                // with index 3 a point at X 3.7 matches but one at 2.9 does not. When several
                // points match, the first one wins.
                Point? point = pointsRaw.OfType<Point?>().FirstOrDefault(x => (int) x.Value.X == index);
                value = point?.Y ?? double.NaN;
            }
            else value = double.NaN;

            // NaN here covers both a missing point collection and a cursor index that matches no
            // point.
            if (parameter != null && parameter.ToString() == "isnan") return double.IsNaN(value);

            return AdjustGraphicValuesFromParameterConverter.Default.Convert(value, value.GetType(),
                values[2], CultureInfo.CurrentCulture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly CursorXToValueMultiConverter _Instance = new CursorXToValueMultiConverter();
        }
    }
}
