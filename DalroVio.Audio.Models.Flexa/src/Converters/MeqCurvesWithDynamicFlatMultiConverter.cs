/*
 * Builds the list of manufacturer EQ curves for a selector from a curve sequence in values[0] and
 * an optional bool in values[1]. When the flag is true, ManufacturerEqCurveFile.Flat is placed
 * first, followed by the supplied curves in their original order. A new list is built on every
 * call, so the source sequence is only read. Fewer than two values, or a first value that is not a
 * curve sequence, gives Binding.DoNothing.
 */
using DalroVio.Audio.Windows.RoutingLayout;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class MeqCurvesWithDynamicFlatMultiConverter : IMultiValueConverter
    {
        #region Instance

        public static MeqCurvesWithDynamicFlatMultiConverter Default { get { return Instancer._Instance; } }

        private MeqCurvesWithDynamicFlatMultiConverter()
        {
        }

        #endregion Instance

        #region IMultiValueConverter Members

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            var eqCurves = values[0] as IEnumerable<ManufacturerEqCurveFile>;
            // The as cast gives null for a missing or non-bool value, and GetValueOrDefault turns
            // null into false, so Flat is left out.
            var useFlat = values[1] as bool?;

            if (eqCurves == null)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            var eqCurveList = new List<ManufacturerEqCurveFile>();
            if (useFlat.GetValueOrDefault())
            {
                eqCurveList.Add(ManufacturerEqCurveFile.Flat);
            }
            // No duplicate check is made, so a Flat entry already present in eqCurves stays as
            // well.
            eqCurveList.AddRange(eqCurves);

            return eqCurveList;

        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion IMultiValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly MeqCurvesWithDynamicFlatMultiConverter _Instance = new MeqCurvesWithDynamicFlatMultiConverter();
        }

        #endregion Instancer
    }
}
