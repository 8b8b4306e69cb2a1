/*
 * Folds several bound doubles into one number using an operator named in the string parameter. The
 * first value is the starting point, and each later value is applied to the running result from
 * left to right. An "A" in the parameter takes the absolute value. A ".n" suffix returns the
 * result as text with n decimals. Any input that doesn't fit these rules leaves the target
 * unchanged.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows;
    using global::System.Windows.Data;
    using System.Linq;

    public class MathOperationsMultiConverter : IMultiValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly MathOperationsMultiConverter _Instance = new MathOperationsMultiConverter();
        }

        public static MathOperationsMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The binding values
        /// </summary>
        /// <remarks>
        /// | Values          | First item          | Following values            |
        /// |-----------------|---------------------|-----------------------------|
        /// | Operation Types | Double target value | Double operation values     |
        /// |                 |                     |                             |
        /// |-----------------|---------------------|-----------------------------|
        /// | Operation Type  | Action              | Understanding of this value |
        /// |-----------------|---------------------|-----------------------------|
        /// | +               | Adds                | +=                          |
        /// | -               | Subtract            | -=                          |
        /// | *               | Multiply            | *=                          |
        /// | /               | Divide              | /=                          |
        /// </remarks>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public virtual object Convert(Object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                // Both checks cover every element. One unresolved binding (UnsetValue), or one
                // null, int or string, aborts the whole conversion. Values must be boxed doubles
                // exactly.
                var allSetValues = values.All(o => o != DependencyProperty.UnsetValue);
                var allDoubleValues = values.All(o => o is double);

                // At least two values are required, so a single value is never passed through.
                if (allSetValues && allDoubleValues && values.Length >= 2 && parameter != null && parameter is string)
                {
                    var val = (double)values[0];
                    var sParameter = (string)parameter;

                    // Operators are found by substring in the order +, -, /, *, and the first one
                    // present wins, so a parameter "-*" subtracts. A parameter with none of them
                    // leaves the first value unchanged.
                    if (sParameter.Contains("+"))
                    {
                        val = values.Skip(1).Aggregate(val, (current, obj) => current + (double)obj);
                    }
                    else if (sParameter.Contains("-"))
                    {
                        // Values 10, 3 and 2 give 10 - 3 - 2 = 5.
                        val = values.Skip(1).Aggregate(val, (current, obj) => current - (double)obj);
                    }
                    else if (sParameter.Contains("/"))
                    {
                        // A zero divisor follows double rules and produces infinity or NaN instead
                        // of throwing.
                        val = values.Skip(1).Aggregate(val, (current, obj) => current / (double)obj);
                    }
                    else if (sParameter.Contains("*"))
                    {
                        val = values.Skip(1).Aggregate(val, (current, obj) => current * (double)obj);
                    }

                    // Abs runs after the fold, so "-A" with 2 and 5 gives 3 rather than -3.
                    if (sParameter.Contains("A"))
                    {
                        val = Math.Abs(val);
                    }

                    // The text after the first '.' becomes a fixed-point precision: "+.2" builds
                    // the format "F2", so 1.234 plus 1 shows 2.234 with two decimals. The result
                    // is then a string, not a double. Formatting uses the current thread culture,
                    // not the culture argument.
                    var strP = sParameter.Split('.');
                    if (strP.Length > 1)
                    {
                        var g = "F";
                        g += strP[1];

                        return val.ToString(g);
                    }

                    // Without a precision suffix, the raw double is returned and the target does
                    // its own formatting.
                    return val;
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
