/*
 * Shows or collapses content depending on whether any child of a SourceGroupWrapperViewModel is
 * selected. Default gives Visible when a selected child exists, and NotVisibility inverts that.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class AnySourceGroupWrapperViewModelSelectedToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// True for Default and false for NotVisibility; it is fixed at construction.
        /// </summary>
        private bool m_visibility;

        private AnySourceGroupWrapperViewModelSelectedToVisibilityConverter(bool visibility)
        {
            m_visibility = visibility;
        }

        private static class Instancer
        {
            internal static readonly AnySourceGroupWrapperViewModelSelectedToVisibilityConverter _Instance = new AnySourceGroupWrapperViewModelSelectedToVisibilityConverter(true);
            internal static readonly AnySourceGroupWrapperViewModelSelectedToVisibilityConverter _NotVisibility = new AnySourceGroupWrapperViewModelSelectedToVisibilityConverter(false);
        }

        public static AnySourceGroupWrapperViewModelSelectedToVisibilityConverter Default => Instancer._Instance;

        public static AnySourceGroupWrapperViewModelSelectedToVisibilityConverter NotVisibility => Instancer._NotVisibility;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, leaves the target unchanged.
            if (!(value is SourceGroupWrapperViewModel sourceGroupWrapperViewModel))
                return Binding.DoNothing;

            // Only the first selected child is looked at, so several selected children give the
            // same result as one.
            var child = sourceGroupWrapperViewModel.Childs.FirstOrDefault(x => x.IsSelected);

            // When m_visibility is false, the inner mapping flips. For example, with no selected
            // child, Default gives Collapsed and NotVisibility gives Visible.
            return !m_visibility
                ? child == null
                    ? Visibility.Visible
                    : Visibility.Collapsed
                : child != null
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
