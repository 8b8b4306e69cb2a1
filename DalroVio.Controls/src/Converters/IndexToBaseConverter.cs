/*
 * Base class that classifies an element as the only, first, last or middle item of a list and lets
 * subclasses choose the value returned for each case. The element and list come either from a
 * multi-binding of (element, collection), or from the ItemsControl that owns a bound item
 * container. For a TabControl, only visible TabItems count. TryParseBorderParameters decodes a
 * "thickness_position_attach" string that the subclasses share.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DalroVio.Extensions;

namespace DalroVio.Controls.Converters
{
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    public abstract class IndexToBaseConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Checks in this order: single, last, first, middle. In a two-item list, index 1 is last
        /// and index 0 is first. An item that is not found (index -1) counts as middle, except in
        /// an empty list, where Count - 1 is also -1 and the last-element case runs with index -1.
        /// </summary>
        protected object Convert(
            object item, IList validItems, object parameter, Func<object, int> overrideIndexOf = null)
        {
            if (validItems.Count == 1)
            {
                return ReturnForSingleElement(parameter);
            }

            var index = overrideIndexOf is null ?
                validItems.IndexOf(item) :
                overrideIndexOf(item);

            if (validItems.Count - 1 == index)
            {
                return ReturnForLastElement(parameter, index);
            }

            if (index == 0)
            {
                return ReturnForFirstElement(parameter);
            }

            return ReturnForMiddleElement(parameter, index);
        }

        /// <summary>
        /// Parses strings such as "2.5_left_true" into thickness 2.5, Dock.Left and true. It
        /// returns false only for a null parameter, and then the defaults 5, Top and false stay in
        /// the out values.
        /// </summary>
        public static bool TryParseBorderParameters(object parameters, out double thick,
            out Dock position, out bool attachToEdge)
        {
            thick = 5;
            position = Dock.Top;
            attachToEdge = false;

            if (parameters == null)
            {
                return false;
            }

            // parse the parameters
            var splitted = parameters.ToString().Split('_');

            // number parameter
            if (!double.TryParse(splitted[0], out thick))
            {
                if (!int.TryParse(splitted[0], out int thickInt))
                {
                    thickInt = 5;
                }
                thick = thickInt;
            }

            if (splitted.Length < 2)
            {
                return true;
            }
            // position as a integer or a string
            // 0 - left, 1 - top, 2 - right, 3 - bottom
            if (!Enum.TryParse(splitted[1], out position))
            {
                position = splitted[1].ToLower() switch
                {
                    "top" => Dock.Top,
                    "bottom" => Dock.Bottom,
                    "left" => Dock.Left,
                    "right" => Dock.Right,
                    _ => Dock.Top,
                };
            }

            if (splitted.Length < 3)
            {
                return true;
            }
            // is attached to top/right - else bottom/left
            if (!bool.TryParse(splitted[2], out attachToEdge) &&
                int.TryParse(splitted[2], out int attachToEdgeInt))
            {
                attachToEdge = attachToEdgeInt == 1;
            }

            return true;
        }

        public object Convert(
            object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 0)
            {
                return Binding.DoNothing;
            }
            else if (values.Length == 1)
            {
                return Convert(values[0], targetType, parameter, culture);
            }

            // we need ElementValue and ItemsControl
            var obj = values[0];
            if (!(values[1] is IList list))
            {
                if (!(values[1] is IEnumerable enumerable))
                {
                    return Binding.DoNothing;
                }

                // Collections that are enumerable but not IList are turned into an IList so that
                // Count and IndexOf are available.
                list = enumerable.ToList(typeof(object));
            }

            // The position comes from IndexOf, so values[0] must be an element of the collection.
            // A duplicate resolves to its first occurrence.
            return Convert(obj, list, parameter);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(!(value is DependencyObject dependencyObject))
            {
                return Binding.DoNothing;
            }

            // Returns null unless the value is an item container generated by an ItemsControl, and
            // that case yields DoNothing below.
            var itemControl = ItemsControl.ItemsControlFromItemContainer(dependencyObject);

            if(itemControl is null)
            {
                return Binding.DoNothing;
            }

            IList list;
            Func<object, int> overrideFunction;
            if (itemControl is TabControl tabControl)
            {
                // This code get all TabItem in control including the one in the header
                // Then filter the visible TabItem
                list = tabControl.Items.Select(
                    x => itemControl.ItemContainerGenerator.ContainerFromItem(x) ?? x)
                        .OfType<TabItem>()
                        .Where(x => x.Visibility == Visibility.Visible)
                        .ToList();
                overrideFunction = null;
            }
            else
            {
                list = itemControl.Items;
                // The value is a container, not the data item, so its position comes from the
                // generator rather than from Items.IndexOf.
                overrideFunction = element => itemControl.ItemContainerGenerator
                    .IndexFromContainer((DependencyObject)element);
            }

            return Convert(dependencyObject, list, parameter, overrideFunction);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        protected abstract object ReturnForSingleElement(object parameter);

        protected abstract object ReturnForFirstElement(object parameter);

        protected abstract object ReturnForLastElement(object parameter, int index);

        protected abstract object ReturnForMiddleElement(object parameter, int index);
    }
}
