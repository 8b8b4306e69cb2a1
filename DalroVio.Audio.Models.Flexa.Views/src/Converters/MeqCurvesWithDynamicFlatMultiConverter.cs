/*
 * Builds the list of manufacturer EQ curves shown to the user, optionally placing the flat curve
 * at the top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class MeqCurvesWithDynamicFlatMultiConverter : IMultiValueConverter
    {
        public static MeqCurvesWithDynamicFlatMultiConverter Default => Instancer._Instance;

        private MeqCurvesWithDynamicFlatMultiConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least the preset sequence and the flag; any extra values are ignored.
            if (values.Length < 2)
            {
                return Binding.DoNothing;
            }

            if (!(values[0] is IEnumerable<ManufacturerEqCurveFile> manufacturerPresets))
            {
                return Binding.DoNothing;
            }

            // A new list is returned on every call, so the bound collection is replaced rather
            // than edited.
            var values1 = new List<ManufacturerEqCurveFile>();
            // The flat entry is added only when the second value is a bool equal to true; a null
            // or non-bool value leaves it out. When added, it always comes before the presets,
            // which keep their order.
            if (values[1] is bool addDynFlat && addDynFlat)
            {
                values1.Add(ManufacturerEqCurveFile.Flat);
            }
            values1.AddRange(manufacturerPresets);
            return values1;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly MeqCurvesWithDynamicFlatMultiConverter _Instance = new MeqCurvesWithDynamicFlatMultiConverter();
        }
    }
}
