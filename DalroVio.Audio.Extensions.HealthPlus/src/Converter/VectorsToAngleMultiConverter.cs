/*
 * Shows the angle between two bound Vector3 values as text. Convert measures it with
 * VectorHelper.Angle, passes the result through ConversionHelper.RadiantToDegree and formats it
 * with at most one decimal. If either value is missing or is not a Vector3, Binding.DoNothing
 * leaves the target unchanged.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Windows.Data;
using System.Linq;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    /// <summary>
    /// Shows the angle between two vectors in degrees with one decimal.
    /// </summary>
    public class VectorsToAngleMultiConverter : IMultiValueConverter
    {
        #region Properties

        public static VectorsToAngleMultiConverter Default => Instancer._Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// Because the constructor is private, Default is the only way to get an instance.
        /// </summary>
        private VectorsToAngleMultiConverter()
        {
        }

        #endregion

        #region IMultiValueConverter member

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // ElementAtOrDefault tolerates a values array shorter than two entries.
            if (values.ElementAtOrDefault(0) is not Vector3 first || values.ElementAtOrDefault(1) is not Vector3 second)
                return Binding.DoNothing;

            // "0.#" drops a zero fraction, so 90.0 shows "90" and 12.34 shows "12.3". The culture
            // argument is not used here, so the current thread culture picks the decimal
            // separator.
            return ConversionHelper.RadiantToDegree(VectorHelper.Angle(first, second)).ToString("0.#");
        }

        #endregion

        #region Unsupported methods

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion

        #endregion

        #region Nested classes

        private static class Instancer
        {
            internal static readonly VectorsToAngleMultiConverter _Instance = new();
        }

        #endregion
    }
}
