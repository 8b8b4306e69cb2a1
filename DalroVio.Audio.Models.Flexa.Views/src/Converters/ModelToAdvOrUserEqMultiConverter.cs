/*
 * Chooses between two bound EQ objects based on a model's capabilities. It returns the user EQ
 * only for models that support it without also supporting the advanced EQ.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Models.Flexa.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ModelToAdvOrUserEqMultiConverter : IMultiValueConverter
    {
        public static ModelToAdvOrUserEqMultiConverter Default => Instancer._Instance;

        private ModelToAdvOrUserEqMultiConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values are expected in the order model, advanced EQ, user EQ; fewer than three
            // returns Binding.DoNothing.
            if (values.Length < 3)
            {
                return Binding.DoNothing;
            }

            var model = values[0];
            var advEq = values[1];
            var userEQ = values[2];

            if (model is ISupportUserEQ && !(model is ISupportAdvancedEq))
            {
                return userEQ;
            }
            // Models supporting both interfaces or neither, and a null model, all fall through to
            // the advanced EQ value.
            return advEq;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly ModelToAdvOrUserEqMultiConverter _Instance = new ModelToAdvOrUserEqMultiConverter();
        }
    }
}
