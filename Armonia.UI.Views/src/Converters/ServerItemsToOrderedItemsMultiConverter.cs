/*
 * Orders the rows of a server list for display from three bound values: the row collection, the
 * column to sort by, and a flag that chooses ascending or descending order. Rows that have a
 * ViewsHost are sorted by the chosen column, with the other four keys as tie-breakers. Rows
 * without a ViewsHost but with a non-empty ProjectId are appended after them in their original
 * order. The result is a lazy LINQ sequence, so the sorting runs only when the binding target
 * enumerates it.
 */
using Armonia.UI.ViewModels.Enum;
using Armonia.UI.ViewModels.Wrappers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    public class ServerItemsToOrderedItemsMultiConverter : IMultiValueConverter
    {
        
        private ServerItemsToOrderedItemsMultiConverter() { }

        /// <summary>
        /// Returns the single shared instance held by Instancer; the private constructor keeps
        /// other code from creating more.
        /// </summary>
        public static ServerItemsToOrderedItemsMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool naturalOrder = default;
            if (values == null || values.Length < 3)
            {
                return Binding.DoNothing;
            }

            IList<ViewsHostWrapper> items = values[0] as IList<ViewsHostWrapper>;
            SortableViewsHostColumns? column = values[1] as SortableViewsHostColumns?;
            // Only a boxed true selects ascending order; false, null or any non-bool value sorts
            // every key in descending order.
            bool available = (values[2] is bool value && (naturalOrder = value));
            // The as cast to a nullable enum gives null for anything that is not a boxed
            // SortableViewsHostColumns, so an unexpected column value leaves the binding target
            // unchanged.
            if (items == null || !column.HasValue) return Binding.DoNothing;

            var list = items.Where(i => i.ViewsHost != null);
            if (column.HasValue)
            {
                // A column value with no case below leaves the filtered rows in their source
                // order.
                switch (column.Value)
                {
                    case SortableViewsHostColumns.Preferred:
                        // Descending order reverses every key, not just the first; for example,
                        // two rows with equal EditableState and ServerType are then ordered by
                        // Name from Z to A.
                        list = available
                            ? list.OrderBy(item => item.ViewsHost.Preferred.EditableState)
                                    .ThenBy(item => (int)item.ServerType)
                                    .ThenBy(item => item.ViewsHost.Name)
                                    .ThenBy(item => (int)item.ServerStatus)
                                    .ThenBy(item => item.Location)
                            : list.OrderByDescending(item => item.ViewsHost.Preferred.EditableState)
                                    .ThenByDescending(item => (int)item.ServerType)
                                    .ThenByDescending(item => item.ViewsHost.Name)
                                    .ThenByDescending(item => (int)item.ServerStatus)
                                    .ThenByDescending(item => item.Location);
                        break;
                    case SortableViewsHostColumns.ModelName:
                        list = available
                            ? list.OrderBy(item => (int)item.ServerType)
                                    .ThenBy(item => item.ViewsHost.Name)
                                    .ThenBy(item => (int)item.ServerStatus)
                                    .ThenBy(item => item.Location)
                                    .ThenBy(item => item.ViewsHost.Preferred.EditableState)
                            : list.OrderByDescending(item => (int)item.ServerType)
                                    .ThenByDescending(item => item.ViewsHost.Name)
                                    .ThenByDescending(item => (int)item.ServerStatus)
                                    .ThenByDescending(item => item.Location)
                                    .ThenByDescending(item => item.ViewsHost.Preferred.EditableState);
                        break;
                    case SortableViewsHostColumns.Location:
                        // Location is the primary key here, so rows at "A" come before rows at "B"
                        // in ascending mode, and the numeric ServerType breaks ties between rows
                        // that share a location.
                        list = available
                            ? list.OrderBy(item => item.Location)
                                    .ThenBy(item => (int)item.ServerType)
                                    .ThenBy(item => item.ViewsHost.Name)
                                    .ThenBy(item => (int)item.ServerStatus)
                                    .ThenBy(item => item.ViewsHost.Preferred.EditableState)
                            : list.OrderByDescending(item => item.Location)
                                    .ThenByDescending(item => (int)item.ServerType)
                                    .ThenByDescending(item => item.ViewsHost.Name)
                                    .ThenByDescending(item => (int)item.ServerStatus)
                                    .ThenByDescending(item => item.ViewsHost.Preferred.EditableState);
                        break;
                }
            }

            // Rows with a null ViewsHost and an empty ProjectId appear in neither part and are
            // dropped from the result.
            return list.Concat(items.Where(i => i.ViewsHost == null && i.ProjectId != Guid.Empty));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly ServerItemsToOrderedItemsMultiConverter _Instance = new ServerItemsToOrderedItemsMultiConverter();
        }
    }
}
