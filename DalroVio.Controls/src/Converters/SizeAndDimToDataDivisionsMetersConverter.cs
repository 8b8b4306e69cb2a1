/*
 * Builds WPF path markup for evenly spaced tick lines from a size (the bound value) and a length
 * (the converter parameter), for use as ruler scale ticks. Whichever of the two is larger decides
 * the direction of the lines, and one shared instance is exposed through Default.
 */
using System;
using System.Windows.Data;
using DalroVio.Extensions;
using System.Security.Cryptography;
using System.Windows;
using System.Drawing;
using Brush = System.Windows.Media.Brush;
using Binding = System.Windows.Data.Binding;
using Point = System.Windows.Point;
using DalroVio.Controls.Helpers;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class SizeAndDimToDataDivisionsMetersConverter : IValueConverter
    {
        #region Static members

        public static SizeAndDimToDataDivisionsMetersConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion


        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //here we create the path data of the scale ticks
            if (value == null || parameter == null)
                return System.Windows.Data.Binding.DoNothing;

            double size;
            // TryParse leaves 0 when the text does not parse, and a zero from either input ends in
            // Binding.DoNothing below.
            double.TryParse(value.ToString(), out size);
            double nDataDivisions;
            double.TryParse(parameter.ToString(), out nDataDivisions);
            // Fixed spacing in path units, independent of both inputs; each loop runs over the
            // spanned length divided by this spacing, rounded up.
            int alpha = 6;  // the distance between two ticks
            string y = "";

            if (nDataDivisions != 0 && size != 0)
            {
                // Example: size 20 and parameter 100 give i from 0 to 16, so 17 lines at y = 0, 6,
                // … 96, each running from x 0 to x 20.
                if (nDataDivisions > size)
                {//if the ruler is horizontal
                    for (int i = 0; i < (nDataDivisions / alpha); i++)
                    {
                        // The numbers are formatted with the invariant culture, so a decimal comma
                        // cannot enter the path markup.
                        y += "M 0," + (alpha * i).ToString() + " L" + size.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + (alpha * i).ToString() + " ";
                    }
                }
                else
                {   //if the ruler is vertical
                    // Example: size 20 and parameter 10 give i from 0 to 3, so lines at x = 0, 6,
                    // 12 and 18, each running from y 0 to y 10.
                    for (int i = 0; i < size / alpha; i++)
                        y += "M" + (alpha * i).ToString() + ",0 L" + (alpha * i).ToString() + "," + nDataDivisions.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                }

                return y;
            }
            else
            {
                return System.Windows.Data.Binding.DoNothing;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Nested type: Instancer

        private static class Instancer
        {
            internal static readonly SizeAndDimToDataDivisionsMetersConverter _Instance = new SizeAndDimToDataDivisionsMetersConverter();
        }

        #endregion

    }
}
