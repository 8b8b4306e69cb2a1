/*
 * Shows or collapses a page entry according to a text filter. Convert reads the filter and the
 * entry from two bound values. ContainsItemFiltered then searches the entry's name and, for
 * folders, every nested item by case-insensitive substring. The static search method can also be
 * called directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class BreadcrumbFilterToPageVisibilityMultiConverter : IMultiValueConverter
    {
        public static BreadcrumbFilterToPageVisibilityMultiConverter Default => Instancer._Instance;

        private BreadcrumbFilterToPageVisibilityMultiConverter()
        {
        }

        public object? Convert(object[]? values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are expected: the filter text first, the ICanBeInFolder entry
            // second.
            if (values == null || values.Length != 2)
                return Binding.DoNothing;

            string? filter;
            // The cast throws for any non-string, non-null value, such as
            // DependencyProperty.UnsetValue, which is turned into Binding.DoNothing.
            try
            {
                filter = (string?)values[0];
            }
            catch
            {
                return Binding.DoNothing;
            }

            var container = values[1] as ICanBeInFolder;
            
            // An empty or whitespace filter shows the entry even when the second value is not an
            // ICanBeInFolder.
            if (string.IsNullOrWhiteSpace(filter))
                return Visibility.Visible;

            // The filter is trimmed first, so " kit " matches a page named "Kitchen".
            return container == null ? Binding.DoNothing : ContainsItemFiltered(container, filter.Trim()) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Checks the container's own name, then walks a PagesFolder depth first. It returns on the
        /// first hit, so deeper items are only visited while nothing has matched.
        /// </summary>
        public static bool ContainsItemFiltered (ICanBeInFolder container, string? filter)
        {
            if (container == null)
                return false;

            if (string.IsNullOrEmpty(filter))
                return true;

            // The invariant culture with ignore-case makes the match independent of the UI
            // culture.
            if (container.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1)
                return true;

            // Each nested folder's name is tested in this loop and again at the start of the
            // recursive call, which returns the same result.
            if (container is ViewModels.Controls.PagesFolder folder)
                foreach (ICanBeInFolder item in folder.Items)
                {
                    if (item.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1)
                        return true;

                    if (item is ViewModels.Controls.PagesFolder innerFolder && ContainsItemFiltered(innerFolder, filter))
                        return true;
                }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private static class Instancer
        {
            public static readonly BreadcrumbFilterToPageVisibilityMultiConverter _Instance = new BreadcrumbFilterToPageVisibilityMultiConverter();
        }
    }
}
