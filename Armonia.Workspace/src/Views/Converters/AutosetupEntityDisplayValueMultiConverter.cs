/*
 * Picks the text shown for one auto-setup entry from a positional array of bound values, using the
 * Type in slot 0 to decide which slot to read. Impedance entries show slot 2, high-pass entries
 * slot 3, and SensBal entries slot 5. Power entries get a wattage computed from slots 2 and 7.
 * Optional slots 8 and 9 hold flags that can hide the high-pass and power values. One shared
 * instance is exposed through Default, and the constructor is private.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class AutosetupEntityDisplayValueMultiConverter : IMultiValueConverter
    {
        #region Instancer
        private static class Instancer
        {
            #region Fields
            internal static readonly AutosetupEntityDisplayValueMultiConverter _Instance = new AutosetupEntityDisplayValueMultiConverter();
            #endregion
        }
        #endregion

        public static AutosetupEntityDisplayValueMultiConverter Default => Instancer._Instance;

        private AutosetupEntityDisplayValueMultiConverter()
        { }

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Eight values are required because the power branch reads slot 7, even though other
            // branches read fewer slots.
            if (values == null || values.Length < 8)
                return "-";

            var type = values[0] as Type;

            if (type == typeof(ImpedanceSettings))
            {
                // A missing or non-double slot 2 defaults to 1, so only an explicit 0 gives a
                // dash.
                if ((values[2] as double?).GetValueOrDefault(1) == 0)
                    return "-";
                else
                    return getSafeString(values[2]);
            }

            if (type == typeof(HPFSettings))
            {
                if (values.Length >= 9)
                {
                    var impedanceActive = values[8] as bool?;
                    // A missing or non-bool flag counts as active, so only an explicit false hides
                    // the value.
                    if (!impedanceActive.GetValueOrDefault(true))
                        return "-";
                }

                return getSafeString(values[3]);
            }

            if (type == typeof(SensBal))
                return getSafeString(values[5]);

            if (type == typeof(PowerSettings))
            {
                if (values.Length >= 10)
                {
                    var impedanceActive = values[9] as bool?;
                    if (!impedanceActive.GetValueOrDefault(true))
                        return "-";
                }

                // Here a missing slot 2 defaults to 0, which gives a dash.
                double rval = (values[2] as double?).GetValueOrDefault();

                if (rval == 0)
                    return "-";

                double? vRms = values[7] as double?;

                // When slot 7 isn't a double, its raw text is shown instead of a computed power,
                // or a dash if it is null.
                if (!vRms.HasValue)
                    return getSafeString(values[7]);

                // Power is Vrms squared over the load, quartered above 20 and halved at 20 or
                // below. For example, vRms 40 with rval 8 gives 1600/8/2 = 100, and with rval 25
                // gives 1600/25/4 = 16.
                if (rval > 20)
                    return (vRms.Value * vRms.Value / rval / 4).ToString("0");
                else
                    return (vRms.Value * vRms.Value / rval / 2).ToString("0");
            }

            return "-";
        }

        /// <summary>
        /// Doubles keep at most one decimal, so 4.0 shows as "4" and 8.16 as "8.2". Other objects
        /// use ToString, and null gives a dash.
        /// </summary>
        private string getSafeString(object value)
        {
            if (value == null)
                return "-";

            var dValue = value as double?;
            if (!dValue.HasValue)
                return value.ToString();

            return dValue.Value.ToString("0.#");
        }

        /// <summary>
        /// Conversion is one way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        
        #endregion
    }
}
