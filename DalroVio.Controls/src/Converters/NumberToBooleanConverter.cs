/*
 * Exposes one shared NumberToBooleanConverter per comparison operation, each built in a nested
 * holder class and handed to BaseNumberToBooleanConverter. The private constructor leaves these
 * twelve static properties as the only way to obtain an instance.
 */
using Caliburn.Micro;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// A converter for numbers to boolean values using several comparison operations.
    /// </summary>
    /// <remarks>All singleton converters can be found in the <see cref="NumberToBooleanConverter"/></remarks>
    public class NumberToBooleanConverter : BaseNumberToBooleanConverter
    {
        #region Singleton instances
        /// <summary>
        /// Each property forwards to the Instancer field of the same name. Adding an operation
        /// needs a new property, a new field, and the matching Operation value.
        /// </summary>
        public static NumberToBooleanConverter Equal => Instancer._Equal;
        public static NumberToBooleanConverter GreaterEqualThan => Instancer._GreaterEqualThan;
        public static NumberToBooleanConverter GreaterThan => Instancer._GreaterThan;
        public static NumberToBooleanConverter InRange => Instancer._InRange;
        public static NumberToBooleanConverter InRangeStrict => Instancer._InRangeStrict;
        public static NumberToBooleanConverter IsEven => Instancer._IsEven;
        public static NumberToBooleanConverter IsOdd => Instancer._IsOdd;
        public static NumberToBooleanConverter LessEqualThan => Instancer._LessEqualThan;
        public static NumberToBooleanConverter LessThan => Instancer._LessThan;
        public static NumberToBooleanConverter NotEqual => Instancer._NotEqual;
        public static NumberToBooleanConverter OutRange => Instancer._OutRange;
        public static NumberToBooleanConverter OutRangeStrict => Instancer._OutRangeStrict;

        /// <summary>
        /// The chosen Operation is passed to the base and is the only state this subclass supplies.
        /// </summary>
        private NumberToBooleanConverter(Operation operation) : base(operation) { }
        #endregion

        #region Private static singleton instances
        /// <summary>
        /// Every field is readonly and static, so each property returns the same instance on every
        /// read. That lets one converter serve any number of bindings.
        /// </summary>
        private static class Instancer
        {
            internal static readonly NumberToBooleanConverter _Equal = new NumberToBooleanConverter(Operation.Equal);
            internal static readonly NumberToBooleanConverter _GreaterEqualThan = new NumberToBooleanConverter(Operation.GreaterEqualThan);
            internal static readonly NumberToBooleanConverter _GreaterThan = new NumberToBooleanConverter(Operation.GreaterThan);
            internal static readonly NumberToBooleanConverter _InRange = new NumberToBooleanConverter(Operation.InRange);
            internal static readonly NumberToBooleanConverter _InRangeStrict = new NumberToBooleanConverter(Operation.InRangeStrict);
            internal static readonly NumberToBooleanConverter _IsEven = new NumberToBooleanConverter(Operation.IsEven);
            internal static readonly NumberToBooleanConverter _IsOdd = new NumberToBooleanConverter(Operation.IsOdd);
            internal static readonly NumberToBooleanConverter _LessEqualThan = new NumberToBooleanConverter(Operation.LessEqualThan);
            internal static readonly NumberToBooleanConverter _LessThan = new NumberToBooleanConverter(Operation.LessThan);
            internal static readonly NumberToBooleanConverter _NotEqual = new NumberToBooleanConverter(Operation.NotEqual);
            internal static readonly NumberToBooleanConverter _OutRange = new NumberToBooleanConverter(Operation.OutRange);
            internal static readonly NumberToBooleanConverter _OutRangeStrict = new NumberToBooleanConverter(Operation.OutRangeStrict);
        }
        #endregion
    }
}
