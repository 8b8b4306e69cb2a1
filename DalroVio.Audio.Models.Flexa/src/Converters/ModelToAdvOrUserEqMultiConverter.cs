/*
 * Picks one of two bound values according to the model in values[0]. values[2] is returned when
 * the model supports user EQ but not advanced EQ, and values[1] is returned otherwise. Fewer than
 * three values gives Binding.DoNothing.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ModelToAdvOrUserEqMultiConverter : IMultiValueConverter
    {
        #region Instance

        public static ModelToAdvOrUserEqMultiConverter Default { get { return Instancer._Instance; } }

        private ModelToAdvOrUserEqMultiConverter()
        {
        }
        #endregion Instance

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 3)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            var model = values[0];

            // Example: a model implementing both interfaces, neither interface or only advanced EQ
            // gets values[1], as does a null model; only user-EQ-without-advanced gets values[2].
            return model is ISupportUserEQ 
                && !(model is ISupportAdvancedEq) ? values[2] : values[1];

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion IMultiValueConverter Members

        #region Instancer
        private static class Instancer
        {
            internal static readonly ModelToAdvOrUserEqMultiConverter _Instance = new ModelToAdvOrUserEqMultiConverter();
        }
        #endregion Instancer
    }
}
