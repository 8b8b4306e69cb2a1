/*
 * Builds the breadcrumb path of a page: its chain of parent folders, ordered from the outermost
 * down to the direct parent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class PageToParentsConverter : IValueConverter
    {
        public static PageToParentsConverter Default => Instancer._Instance;

        private PageToParentsConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ICanBeInFolder? source = value as ICanBeInFolder;
            List<ICanBeInFolder> result = new List<ICanBeInFolder>();

            // The walk stops before a PagesNavigator parent, so the navigator is never listed, and
            // the page itself is never included. A value that is not an ICanBeInFolder yields an
            // empty list.
            while (source?.Parent != null && source.Parent is not PagesNavigator)
            {
                // Inserting at the front reverses the upward walk. A page in folder B inside
                // folder A under the navigator gives [A, B].
                result.Insert(0, source.Parent);
                source = source.Parent;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private static class Instancer
        {
            public static readonly PageToParentsConverter _Instance = new PageToParentsConverter();
        }
    }
}
