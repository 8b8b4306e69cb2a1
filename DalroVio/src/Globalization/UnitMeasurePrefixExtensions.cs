/*
 * Reads a decimal prefix's display name and symbol from the UnitMeasurePrefixAttribute on its enum
 * field, and treats the member's integer value as the base-10 exponent of its multiplier.
 */
using DalroVio.Extensions;

namespace DalroVio.Globalization
{
    public static class UnitMeasurePrefixExtensions
    {
        public static string GetName(this DecimalUnitMeasurePrefix e)
        {
            // GetField returns null for a value with no named member, so such values, like members
            // without the attribute, yield an empty string.
            var attrs = (UnitMeasurePrefixAttribute[])e.GetType().GetField(e.ToString())?.GetCustomAttributes(typeof(UnitMeasurePrefixAttribute), false);
            if (attrs != null && attrs.Length > 0)
            {
                return attrs[0].Name;
            }

            return string.Empty;            
        }

        public static string GetSymbol(this DecimalUnitMeasurePrefix e)
        {
            var attrs = (UnitMeasurePrefixAttribute[])e.GetType().GetField(e.ToString())?.GetCustomAttributes(typeof(UnitMeasurePrefixAttribute), false);
            if (attrs != null && attrs.Length > 0)
            {
                return attrs[0].Symbol;
            }

            return string.Empty;            
        }

        public static double GetMultiplier(this DecimalUnitMeasurePrefix e)
        {
            // A member whose value is 3 gives 1000, and -3 gives 0.001.
            return System.Math.Pow(10, (int) e);
        }

        public static double GetPowerOf10(this DecimalUnitMeasurePrefix e)
        {
            return (int) e;
        }

    }
}
