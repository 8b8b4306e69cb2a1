/*
 * Checks whether two lists share an element of a given type for a multi-binding whose values are
 * the two lists followed by a Type. Convert filters both lists to that type with an OfType
 * overload that takes a Type, intersects them, and reports whether anything is left. The result is
 * a boolean, or Visible or Collapsed for the ToVisibility instance.
 */
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Return true if two list have a similar element
    /// </summary>

    public class ListIntersectConverter : IMultiValueConverter
    {
        private readonly bool m_toVisibility;

        public static ListIntersectConverter Default { get { return Instancer._Instance; } }
        public static ListIntersectConverter ToVisibility { get { return Instancer._ToVisibility; } }

        private ListIntersectConverter(bool toVisibility)
        {
            m_toVisibility = toVisibility;
        }

        public object Convert(
            object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Too few values, or a wrong type in any of the three slots, yields Binding.DoNothing,
            // which leaves the target unchanged.
            if (values.Length < 3)
                return Binding.DoNothing;

            IList collection1 = values[0] as IList;
            IList collection2 = values[1] as IList;
            Type type = values[2] as Type;

            if (collection1 == null || collection2 == null || type == null)
                return Binding.DoNothing;

            if (m_toVisibility)
                return ((IEnumerable<object>)collection1.OfType(type)).Intersect((IEnumerable<object>)collection2.OfType(type)).Any() ? Visibility.Visible : Visibility.Collapsed;
            else
                return ((IEnumerable<object>)collection1.OfType(type)).Intersect((IEnumerable<object>)collection2.OfType(type)).Any();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly ListIntersectConverter _Instance = new ListIntersectConverter(false);
            internal static readonly ListIntersectConverter _ToVisibility = new ListIntersectConverter(true);
        }
    }
}
