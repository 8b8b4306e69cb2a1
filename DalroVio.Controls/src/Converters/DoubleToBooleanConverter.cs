/*
 * Turns a bound number into a bool by comparing it with a threshold taken from the converter
 * parameter. Each static property hands out a shared instance whose comparison is fixed at
 * construction and stored in m_operation. Convert reads that field to pick the comparison,
 * converts the value to double and gets the threshold from GetThreshold on every call. Nothing is
 * cached between calls, so one instance can serve any number of bindings with different
 * parameters.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Compares a number with a threshold parameter; each static instance fixes one comparison, and
    /// Default is greater-or-equal.
    /// </summary>
    public class DoubleToBooleanConverter
        : IValueConverter
    {
        public static DoubleToBooleanConverter Default { get => Instancer._Instance; }
        public static DoubleToBooleanConverter GreatherThan { get => Instancer._GreaterThan; }
        public static DoubleToBooleanConverter GreatherEqualThan { get => Instancer._GreaterEqualThan; }
        public static DoubleToBooleanConverter LessThan { get => Instancer._LessThan; }
        public static DoubleToBooleanConverter LessEqualThan { get => Instancer._LessEqualThan; }
        public static DoubleToBooleanConverter Equal { get => Instancer._Equal; }
        public static DoubleToBooleanConverter NotEqual { get => Instancer._NotEqual; }

        /// <summary>
        /// Default and GreatherEqualThan are two distinct instances configured the same way, so
        /// they behave identically but are not reference-equal.
        /// </summary>
        static class Instancer
        {
            internal static readonly DoubleToBooleanConverter _Instance = new DoubleToBooleanConverter(Operation.GreatherEqualThan);
            internal static readonly DoubleToBooleanConverter _GreaterThan = new DoubleToBooleanConverter(Operation.GreatherThan);
            internal static readonly DoubleToBooleanConverter _GreaterEqualThan = new DoubleToBooleanConverter(Operation.GreatherEqualThan);
            internal static readonly DoubleToBooleanConverter _LessThan = new DoubleToBooleanConverter(Operation.LessThan);
            internal static readonly DoubleToBooleanConverter _LessEqualThan = new DoubleToBooleanConverter(Operation.LessEqualThan);
            internal static readonly DoubleToBooleanConverter _Equal = new DoubleToBooleanConverter(Operation.Equal);
            internal static readonly DoubleToBooleanConverter _NotEqual = new DoubleToBooleanConverter(Operation.NotEqual);
        }

        #region Enumerations
        /// <summary>
        /// The enum is private, so callers cannot build other comparisons; the seven static
        /// properties are the only way to get an instance.
        /// </summary>
        private enum Operation
        {
            GreatherThan,
            GreatherEqualThan,
            LessThan,
            LessEqualThan,
            Equal,
            NotEqual
        }
        #endregion

        /// <summary>
        /// Set once by the constructor and read on every Convert; being readonly, a shared instance
        /// cannot change its comparison while bindings use it.
        /// </summary>
        private readonly Operation m_operation;

        #region Constructors and destructors
        /// <summary>
        /// Private, so only Instancer creates instances; the default argument matches the
        /// comparison Default uses.
        /// </summary>
        private DoubleToBooleanConverter(Operation operation = Operation.GreatherEqualThan)
        {
            m_operation = operation;
        }
        #endregion

        #region IValueConverter implementation

        /// <summary>
        /// A null value is always false, whatever the operation.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Example: a value of 5 with parameter "5" gives false for GreatherThan, true for
                // GreatherEqualThan, LessEqualThan and Equal, and false for LessThan and NotEqual.
                switch (m_operation)
                {
                    case Operation.GreatherThan:
                        {
                            return value.ConvertTo<double>() > GetThreshold(parameter);
                        }
                    case Operation.GreatherEqualThan:
                        {
                            return value.ConvertTo<double>() >= GetThreshold(parameter);
                        }
                    case Operation.LessThan:
                        {
                            return value.ConvertTo<double>() < GetThreshold(parameter);
                        }
                    case Operation.LessEqualThan:
                        {
                            return value.ConvertTo<double>() <= GetThreshold(parameter);
                        }
                    case Operation.Equal:
                        {
                            // Exact equality, so a value computed as 0.1 + 0.2 does not equal a
                            // threshold of 0.3.
                            return value.ConvertTo<double>().Equals(GetThreshold(parameter));
                        }
                    // double.Equals treats NaN as equal to NaN, so a NaN value with parameter
                    // "NaN" gives true for Equal and false here, unlike the other operators.
                    case Operation.NotEqual:
                        {
                            return !value.ConvertTo<double>().Equals(GetThreshold(parameter));
                        }
                    // Only reached for an operation outside the enum's named values, and then
                    // behaves like GreatherEqualThan.
                    default:
                        {
                            return value.ConvertTo<double>() >= GetThreshold(parameter);
                        }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Bindings that write back to the source cannot use this converter, since any write-back
        /// throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// The threshold is 0 when the parameter is missing, unparsable, or neither a double nor a
        /// string. A string is parsed with the invariant culture, so "0.5" reads the same in every
        /// locale.
        /// </summary>
        private double GetThreshold(object parameter)
        {
            double threshold = 0;
            if (parameter != null)
            {
                // Only a boxed double is taken directly; a boxed int such as 5 matches neither
                // branch and leaves the threshold at 0.
                if (parameter is double)
                {
                    threshold = (double)parameter;
                }
                else if (parameter is string)
                {
                    // The result is ignored because TryParse sets the threshold to 0 on failure;
                    // "1,5" fails under these styles and gives 0.
                    double.TryParse((string)parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out threshold);
                }
            }

            return threshold;
        }
        #endregion
    }
}
