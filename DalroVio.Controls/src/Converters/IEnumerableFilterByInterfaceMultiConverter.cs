/*
 * Narrows the collection in the first of exactly two bound values to the items that are instances
 * of the Type passed as the parameter. The second value is never read, though a change in it still
 * re-runs the multi-binding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class IEnumerableFilterByInterfaceMultiConverter : IMultiValueConverter
    {
        #region Singleton implementation

        public static IEnumerableFilterByInterfaceMultiConverter Default => Instancer._Instance;

        private static class Instancer
        {
            static Instancer()
            {
            }

            internal static readonly IEnumerableFilterByInterfaceMultiConverter _Instance = new IEnumerableFilterByInterfaceMultiConverter();
        }

        #endregion

        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                return Binding.DoNothing;
            }

            var interfaceType = parameter as Type;
            // The cast relies on IEnumerable<T> covariance. It succeeds for collections of
            // reference types, but a List<int> yields null and so DoNothing.
            var items = values[0] as IEnumerable<object>;

            if (items == null || interfaceType == null)
            {
                return Binding.DoNothing;
            }

            // Returns a deferred Where query. Each enumeration re-tests the items in the source as
            // they are at that moment, and null items are dropped because IsInstanceOfType is
            // false for null.
            return items.Where(i => interfaceType.IsInstanceOfType(i));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
