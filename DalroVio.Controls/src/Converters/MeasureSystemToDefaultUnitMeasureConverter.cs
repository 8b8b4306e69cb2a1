using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Globalization;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converts <see cref="MeasureSystem"/> in <see cref="UnitMeasure"/> to show, matching specificed <see cref="UnitMeasureGroup"/>.
    /// </summary>
    public class MeasureSystemToDefaultUnitMeasureConverter : IValueConverter
    {
        public static MeasureSystemToDefaultUnitMeasureConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly MeasureSystemToDefaultUnitMeasureConverter _Instance = new MeasureSystemToDefaultUnitMeasureConverter();
        }

        /// <summary>
        /// Converts <see cref="MeasureSystem"/> in <see cref="UnitMeasure"/> to show, matching specificed <see cref="UnitMeasureGroup"/>.
        /// </summary>
        /// <param name="value">Value to convert from, expecting a <see cref="MeasureSystem"/>.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">A <see cref="UnitMeasureGroup"/> parameter.</param>
        /// <param name="culture">Not implemented.</param>
        /// <returns>A <see cref="UnitMeasure"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a MeasureSystem, null included, falls through to DoNothing.
            var lMeasureSystem = value as MeasureSystem;
            if (lMeasureSystem is not null)
            {
                // Without a UnitMeasureGroup parameter the length group is used.
                var lUnitMeasureGroup = parameter as UnitMeasureGroup ?? UnitMeasureGroup.Length;

                // The first unit of the group is taken as the default for that system.
                var lUnitMeasure = lMeasureSystem.GetUnitMeasures(lUnitMeasureGroup).FirstOrDefault();
                if (lUnitMeasure is null)
                {
                    // When the bound system has no unit in this group, the international system's
                    // first unit is used as a fallback.
                    lUnitMeasure = MeasureSystem.International.GetUnitMeasures(lUnitMeasureGroup).FirstOrDefault();
                }

                if (lUnitMeasure is not null)
                {
                    return lUnitMeasure;
                }
            }
            // Reached both for a wrong input type and when neither system has a unit for the
            // group.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Does not convert back; always returns <see cref="Binding.DoNothing"/>.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
