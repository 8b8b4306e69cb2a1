using System;
using System.Linq;
using DalroVio.Extensions;
namespace DalroVio.Globalization {
    /// <summary>
    /// Extension methods for <see cref="BinaryUnitMeasurePrefix"/> enums.
    /// </summary>
    /// <example>
    /// <para class="section">Setup code:</para>
    /// <code>
    /// BinaryUnitMeasurePrefix e = BinaryUnitMeasurePrefix.Kibi;
    /// </code>
    /// <para class="section">Extension methods examples:</para>
    /// <code>
    /// string name = e.GetName(); // name == "kibi"
    /// string symbol = e.GetSymbol(); // symbol == "Ki"
    /// double multiplier = e.GetMultiplier(); // multiplier = 1024d;
    /// </code>
    /// </example>
    public static class BinaryUnitMeasurePrefixExtensions {
        /// <summary>
        /// Gets the metric name of a SI binary measurement unit prefix. 
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The metric prefix name as defined by SI i.e. for kibi it returns "kibi", for mebi it returns "mebi" etc..</returns>
        public static string GetName(this BinaryUnitMeasurePrefix e) {
            // A value with no named field, such as a cast undefined number, makes GetField return
            // null, so an empty string is returned.
            UnitMeasurePrefixAttribute[] attributes = (UnitMeasurePrefixAttribute[])e.
           GetType().
           GetField(e.ToString())?.
           GetCustomAttributes(typeof(UnitMeasurePrefixAttribute), false);
            if (attributes?.Length > 0) {
                return attributes[0].Name;
            }
            return String.Empty;
        }

        /// <summary>
        /// Gets the metric symbol of a SI binary measurement unit prefix.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The metric prefix symbol as defined by SI i.e. the symbol for kibi is "Ki", for mebi is "Mi" etc..</returns>
        public static string GetSymbol(this BinaryUnitMeasurePrefix e) {
            UnitMeasurePrefixAttribute[] attributes = (UnitMeasurePrefixAttribute[])e.
               GetType().
               GetField(e.ToString())?.
               GetCustomAttributes(typeof(UnitMeasurePrefixAttribute), false);
            if (attributes?.Length > 0) {
                return attributes[0].Symbol;
            }
            return String.Empty;
        }

        /// <summary>
        /// Gets the multiplier value for the metric binary prefix i.e. for <see cref="BinaryUnitMeasurePrefix.Kibi"/> it returns 1024.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The multiplier value associated with the prefix</returns>
        public static double GetMultiplier(this BinaryUnitMeasurePrefix e) {
            // The enum value is the exponent, so Kibi gives 2^10 = 1024 and negative values give
            // fractions.
            return Math.Pow(2,(int)e);
        }


        /// <summary>
        /// Gets the power of 2 of the binary metric prefix.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The power of 2</returns>
        public static double GetPowerOf2(this BinaryUnitMeasurePrefix e) { 
            return (int)e;
        }

        /// <summary>
        /// Gets the closest decimal unit measure prefix value of an binary unit measure prefix value.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The structurally equivalent decimal unit measure prefix value</returns>
        public static DecimalUnitMeasurePrefix GetClosestDecimalPrefix(this BinaryUnitMeasurePrefix e) {
            // 2^10 is close to 10^3, so a power of two times 3/10 estimates the power of ten; Kibi
            // (2^10) gives 3. The cast truncates toward zero.
            int i = (int)(3 * e.GetPowerOf2() / 10);
            if (!Enum.IsDefined(typeof(DecimalUnitMeasurePrefix),(DecimalUnitMeasurePrefix)i)) {
                // Binary search needs ascending order, and Enum.GetValues orders by unsigned
                // magnitude, which would put negative exponents last.
                int[] arr = Enum.GetValues(typeof(DecimalUnitMeasurePrefix))
                                .Cast<int>()
                                .ToSortedList()
                                .ToArray();
                int j = arr.BinarySearch(i);
                if (j < 0) {
                    // A negative result is the complement of the insertion point. One step back
                    // takes the largest defined value below i, and index 0 when i is below them
                    // all.
                    j = (~j - 1).ClampMin(0);
                }
                i = arr[j];
            }
            return (DecimalUnitMeasurePrefix)i;
        }

        /// <summary>
        /// Gets the closest binary unit measure prefix value of an decimal unit measure prefix value.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The structurally equivalent binary unit measure prefix value</returns>
        public static BinaryUnitMeasurePrefix GetClosestBinaryPrefix(this DecimalUnitMeasurePrefix e) {
            // This is the inverse ratio: 10^3 gives 10, Kibi's power, and 10^1 gives 3 after
            // truncation.
            int i = (int)(e.GetPowerOf10() * 10 / 3);
            if (!Enum.IsDefined(typeof(BinaryUnitMeasurePrefix), (BinaryUnitMeasurePrefix)i)) {
                // This is sorted for the same reason as in GetClosestDecimalPrefix.
                int[] arr = Enum.GetValues(typeof(BinaryUnitMeasurePrefix))
                                .Cast<int>()
                                .ToSortedList()
                                .ToArray();
                int j = arr.BinarySearch(i);
                if (j < 0) {
                    j = (~j - 1).ClampMin(0);
                }
                i = arr[j];
            }
            return (BinaryUnitMeasurePrefix)i;
        }
    }
}
