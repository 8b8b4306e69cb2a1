/*
 * Decides whether the separator beside a tab item shows. It is hidden for the selected tab, for
 * the last visible tab, and for the tab just before the selected one, so no separator touches the
 * selected tab or trails the strip. Hidden keeps its space in layout.
 */
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class SeparetorTabItemFlatToVisibilityConverter : IValueConverter
    {
        #region Static properties
        public static SeparetorTabItemFlatToVisibilityConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TabItem tabItem = value as TabItem;

            if (tabItem == null)
            {
                return Binding.DoNothing;
            }

            if (tabItem.IsSelected)
            {
                return Visibility.Hidden;
            }

            //Seach current selection for selected tabItem
            ItemsControl itemControl = ItemsControl.ItemsControlFromItemContainer(tabItem);
            TabControl tabControl = null;

            if (itemControl == null)
            {
                return Binding.DoNothing;
            }
            else if (itemControl is TabControl)
            {
                tabControl = (TabControl)itemControl;
            }
            else
            {
                return Binding.DoNothing;
            }

            // Containers are looked up through the TabControl's generator and only Visible ones
            // count, so collapsed tabs and items without a generated container are skipped when
            // finding the neighbour.
            var visibleItems = itemControl.Items.Select(x => tabControl.ItemContainerGenerator.ContainerFromItem(x)).OfType<TabItem>().Where(x => x.Visibility == Visibility.Visible).ToList();
            int index = visibleItems.IndexOf(tabItem);

            // Example with visible tabs A, B, C, D and B selected: A hides because B follows, B
            // hides as selected, C shows, and D hides as last.
            return index == visibleItems.Count - 1 || visibleItems[index + 1].IsSelected ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly SeparetorTabItemFlatToVisibilityConverter _Instance = new SeparetorTabItemFlatToVisibilityConverter();

            #endregion
        }

        #endregion
    }
}
