/*
 * Reports whether the list in values[0] contains values[1], shaped by the result type fixed when
 * the instance is built. Convert does nothing when fewer than two values arrive or when the first
 * value is not an IList. Otherwise it calls IList.Contains and maps the answer to true or false,
 * its inverse, or Visible or Collapsed either way round. Four shared instances cover the four
 * ResultType members, and ConvertBack always throws.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace DalroVio.Controls.Converters
{
    public class ListContainsConverter : IMultiValueConverter
    {
        private readonly ResultType m_resultType;

        public static ListContainsConverter Default { get { return Instancer._Instance; } }
        public static ListContainsConverter Inverse { get { return Instancer._Inverse; } }
        public static ListContainsConverter ToVisibility { get { return Instancer._ToVisibility; } }
        public static ListContainsConverter ToInverseVisibility { get { return Instancer._ToInverseVisibility; } }

        private ListContainsConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
                return Binding.DoNothing;

            var collection = values[0] as IList;
            if (collection == null)
                return Binding.DoNothing;

            // Matching follows the list's own Contains, so a null second value is searched for
            // like any other element.
            var contains = collection.Contains(values[1]);

            switch(m_resultType)
            {
                case ResultType.Default: return contains;
                case ResultType.Inverse: return !contains;
                // Example: with DefaultVisibility, a contained item gives Visible and a missing
                // one gives Collapsed; InverseVisibility gives the reverse.
                case ResultType.DefaultVisibility: return contains ? Visibility.Visible : Visibility.Collapsed;
                case ResultType.InverseVisibility: return contains ? Visibility.Collapsed : Visibility.Visible;
                // Only reachable with a ResultType value outside the four named members, which
                // none of the instances below use.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly ListContainsConverter _Instance = new ListContainsConverter(ResultType.Default);
            internal static readonly ListContainsConverter _Inverse = new ListContainsConverter(ResultType.Inverse);
            internal static readonly ListContainsConverter _ToVisibility = new ListContainsConverter(ResultType.DefaultVisibility);
            internal static readonly ListContainsConverter _ToInverseVisibility = new ListContainsConverter(ResultType.InverseVisibility);
        }

        /// <summary>
        /// The enum is private, so code outside this class selects a mode only by choosing one of
        /// the static instances.
        /// </summary>
        private enum ResultType
        {
            Default,
            Inverse,
            DefaultVisibility,
            InverseVisibility
        }
    }
}
