namespace DalroVio.Controls.Converters
{
    using DalroVio.Extensions;
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Class BaseNumberToBooleanConverter.
    /// </summary>
    public abstract class BaseNumberToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Enum Operation
        /// </summary>
        protected enum Operation
        {
            /// <summary>
            /// The greater than
            /// </summary>
            GreaterThan,
            /// <summary>
            /// The greater equal than
            /// </summary>
            GreaterEqualThan,
            /// <summary>
            /// The less than
            /// </summary>
            LessThan,
            /// <summary>
            /// The less equal than
            /// </summary>
            LessEqualThan,
            /// <summary>
            /// The equal
            /// </summary>
            Equal,
            /// <summary>
            /// The not equal
            /// </summary>
            NotEqual,
            /// <summary>
            /// The in range
            /// </summary>
            InRange,
            /// <summary>
            /// The in range strict
            /// </summary>
            InRangeStrict,
            /// <summary>
            /// The out range
            /// </summary>
            OutRange,
            /// <summary>
            /// The out range strict
            /// </summary>
            OutRangeStrict,
            /// <summary>
            /// The is even
            /// </summary>
            IsEven,
            /// <summary>
            /// The is odd
            /// </summary>
            IsOdd
        }
        
        /// <summary>
        /// The operation
        /// </summary>
        private readonly Operation m_operation;
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseNumberToBooleanConverter"/> class.
        /// </summary>
        /// <param name="operation">The operation.</param>
        protected BaseNumberToBooleanConverter(Operation operation) {
            // The operation is fixed when the instance is built; each subclass picks one.
            m_operation = operation;
        }
        
        /// <summary>
        /// Gets the range from string.
        /// </summary>
        /// <param name="stringRange">The string range.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <returns><c>true</c> if a range was read, <c>false</c> otherwise.</returns>
        private bool getRangeFromString(string stringRange, out double min, out double max) {
            min = 0.0;
            max = 0.0;
            if (string.IsNullOrWhiteSpace(stringRange))
                return false;

            // A range parameter has the form "min_max", for example "10_20"; anything without
            // exactly one underscore is not read as a range.
            var split = stringRange.Split('_');
            if (split.Length != 2)
                return false;

            if (!(tryParseDouble(split[0], out min) | tryParseDouble(split[1], out max)))
                return false;

            // Reversed bounds are swapped, so "20_10" behaves like "10_20".
            if(min > max) {
                var swap = max;
                max = min;
                min = swap;
            }

            return true;
        }
        
        /// <summary>
        /// Tries the parse double.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the object was parsed, <c>false</c> otherwise.</returns>
        private bool tryParseDouble(object obj, out double value) {
            if (obj == null) {
                value = 0;
                return false;
            }

            // Boxed doubles are used as they are; everything else is read from its text with the
            // invariant culture after commas become dots, so "2,5" reads as 2.5.
            if (obj is double) {
                var _double = (double)obj;
                value = _double;
                return true;
            }

            return double.TryParse(obj.ToString()?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }
        
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="System.InvalidOperationException">Operation not recognized</exception>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            double _x;
            // A null or unreadable value always gives false, whatever the operation.
            if (value == null || !tryParseDouble(value, out _x))
                return false;

            double _y;
            // A missing or unreadable parameter means comparing against 0.
            if (parameter == null || !tryParseDouble(parameter, out _y))
                _y = 0.0;

            switch (m_operation) {
                case Operation.GreaterThan:
                    return _x > _y;
                case Operation.GreaterEqualThan:
                    return _x >= _y;
                case Operation.LessThan:
                    return _x < _y;
                case Operation.LessEqualThan:
                    return _x <= _y;
                case Operation.Equal:
                    return _x == _y;
                case Operation.NotEqual:
                    return _x != _y;
                case Operation.InRange:
                    // When the parameter is not a usable "min_max" range, every range operation
                    // falls back to value > parameter.
                    if (parameter == null || !getRangeFromString(parameter.ToString() ?? string.Empty, out var minInRange, out var maxInRange))
                        return _x > _y;
                    // Both bounds are included: with "10_20", both 10 and 20 are in range.
                    return _x >= minInRange && _x <= maxInRange;
                case Operation.OutRange:
                    if (parameter == null || !getRangeFromString(parameter.ToString() ?? string.Empty, out var minOutRange, out var maxOutRange))
                        return _x > _y;
                    // The bounds themselves count as outside here, so 10 is both in range and out
                    // of range for "10_20".
                    return _x <= minOutRange || _x >= maxOutRange;
                case Operation.InRangeStrict:
                    if (parameter == null || !getRangeFromString(parameter.ToString() ?? string.Empty, out var minInRangeStrict, out var maxInRangeStrict))
                        return _x > _y;
                    // The bounds are excluded: with "10_20", only values strictly between 10 and
                    // 20 give true.
                    return _x > minInRangeStrict && _x < maxInRangeStrict;
                case Operation.OutRangeStrict:
                    if (parameter == null || !getRangeFromString(parameter.ToString() ?? string.Empty, out var minOutRangeStrict, out var maxOutRangeStrict))
                        return _x > _y;
                    // Only values strictly beyond the bounds give true, so 10 and 20 give false.
                    return _x < minOutRangeStrict || _x > maxOutRangeStrict;
                case Operation.IsEven:
                    // The cast to int truncates toward zero, so 3.9 is tested as 3, which is odd.
                    return ((int)_x).IsEven();
                case Operation.IsOdd:
                    return ((int)_x).IsOdd();
                default:
                    throw new InvalidOperationException("Operation not recognized");
            }
        }
        
        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
