namespace DalroVio.Audio.Common.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using DalroVio.Extensions;

    /// <summary>
    /// Spiltter convertor for TabItems in flat mode
    /// </summary>
    public class SeparetorTabItemFlatToVisibilityConverter : IValueConverter
    {
        #region " Singleton "
        /// <summary>
        /// A nested static class defers creating the instance until Default is first read. The type
        /// initializer makes that creation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly SeparetorTabItemFlatToVisibilityConverter _Instance = new SeparetorTabItemFlatToVisibilityConverter();
        }

        public static SeparetorTabItemFlatToVisibilityConverter Default => Instancer._Instance;
        #endregion

        /// <summary>
        /// Method that handles the visibility of Splitter of TabItems in flat mode.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tab = value as TabItem;
            if (tab == null)
            {
                // Binding.DoNothing leaves the separator's current value untouched instead of
                // forcing a visibility.
                return Binding.DoNothing;
            }

            if (tab.IsSelected)
            {
                // A selected tab never shows its separator.
                return Visibility.Collapsed;
            }

            var itemControl = ItemsControl.ItemsControlFromItemContainer(container: tab);
            if (itemControl == null)
            {
                return Binding.DoNothing;
            }

            System.Collections.Generic.IList<TabItem> visibleElements;
            if (itemControl is TabControl)
            {
                // Only TabControl hosts are handled. Tabs without a generated container, or not
                // Visible, are skipped, so separators sit between visible neighbours.
                visibleElements = itemControl.Items.Select(selector: x => itemControl.ItemContainerGenerator.ContainerFromItem(item: x))
                            .OfType<TabItem>()
                            .Where(visibleElement => visibleElement.Visibility == Visibility.Visible)
                            .ToList();
            }
            else
            {
                return Binding.DoNothing;
            }

            var index = visibleElements.IndexOf(item: tab);
            // For visible tabs A, B and C with C selected, C hides (it is selected) and B hides
            // (its next tab is selected). Only A shows a separator. The last visible tab never
            // shows one.
            return index == visibleElements.Count - 1 || visibleElements[index: index + 1].IsSelected
                ? Visibility.Collapsed
                     : Visibility.Visible;
        }
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
