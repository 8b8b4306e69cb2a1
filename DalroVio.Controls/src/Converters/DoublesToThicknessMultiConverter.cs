/*
 * Builds a Thickness, or through the ToCornerRadius instance a CornerRadius, from one, two or four
 * bound doubles. Missing sides are filled from the ones given. The output type is fixed when each
 * of the two shared instances is constructed, and conversion runs one way only.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DoublesToThicknessMultiConverter
        : IMultiValueConverter
    {
        public static DoublesToThicknessMultiConverter Default { get => Instancer._Instance; }
        public static DoublesToThicknessMultiConverter ToCornerRadius { get => Instancer._ToCornerRadius; }

        static class Instancer
        {
            internal static readonly DoublesToThicknessMultiConverter _Instance = new DoublesToThicknessMultiConverter(false);
            internal static readonly DoublesToThicknessMultiConverter _ToCornerRadius = new DoublesToThicknessMultiConverter(true);
        }

        /// <summary>
        /// Set only by the constructors. Both constructors are private, so Default and
        /// ToCornerRadius are the only instances.
        /// </summary>
        private bool m_toCornerRadius;

        #region Constructors and destructors

        private DoublesToThicknessMultiConverter() : base()
            => m_toCornerRadius = false;

        private DoublesToThicknessMultiConverter(bool toCornerRadius) : base()
            => m_toCornerRadius = toCornerRadius;

        #endregion

        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Three values, more than four, a null array, or any entry that is not a boxed double
            // (including a boxed int or null) returns Binding.DoNothing.
            if (values == null || values.Length == 3 || values.Length > 4 || values.Any(x => !(x is double))) return Binding.DoNothing;

            double v1 = (double)values[0];
            double v2, v3, v4;
            // Two values (a, b) expand to (a, b, a, b). For a Thickness that means left and right
            // are a and top and bottom are b; for a CornerRadius, the diagonal corners are equal.
            // Example: [2, 5] gives Thickness(2, 5, 2, 5). One value is used for all four.
            if (values.Length > 1)
            {
                v2 = (double)values[1];
                if (values.Length > 2)
                {
                    v3 = (double)values[2];
                    v4 = (double)values[3];
                }
                else
                {
                    v3 = v1;
                    v4 = v2;
                }
            }
            else
            {
                v2 = v1;
                v3 = v1;
                v4 = v1;
            }

            if (m_toCornerRadius)
                return new CornerRadius(v1, v2, v3, v4);
            else
                return new Thickness(v1, v2, v3, v4);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only the forward direction is supported.
            throw new System.NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
        #endregion
    }
}
