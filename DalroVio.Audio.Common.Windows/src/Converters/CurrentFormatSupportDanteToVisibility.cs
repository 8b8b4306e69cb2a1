/*
 * Shows content only when a SourceGroupWrapperViewModel has at least one
 * DanteSourceWrapperViewModel child. Any other value, null included, gives Collapsed rather than
 * leaving the target unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class CurrentFormatSupportDanteToVisibility : IValueConverter
    {
        /// <summary>
        /// A shared instance; the implicit public constructor still allows separate instances.
        /// </summary>
        public static CurrentFormatSupportDanteToVisibility Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not SourceGroupWrapperViewModel sourceGroupWrapperViewModel)
                return Visibility.Collapsed;

            return sourceGroupWrapperViewModel.Childs.Any(x => x is DanteSourceWrapperViewModel) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly CurrentFormatSupportDanteToVisibility _Instance = new();
        }
    }
}
