/*
 * Splits the tab-bar pages of a PagesNavigator into those that fit a viewport width and those that
 * overflow. GetOrderedPages flattens the folder tree into ordered pages. Convert then fills a
 * running width, 125 per page, against the viewport width less 44. The Default instance returns
 * the pages that fit and the Hidden instance returns the rest, so two bindings with the same
 * inputs give complementary lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class PagesToNavbarItemsMultiConverter : IMultiValueConverter
    {
        public static PagesToNavbarItemsMultiConverter Default => Instancer._Instance;

        public static PagesToNavbarItemsMultiConverter Hidden => Instancer._HiddenInstance;

        /// <summary>
        /// False for Default, which returns the fitting pages; true for Hidden, which returns the
        /// overflowing ones.
        /// </summary>
        private bool m_hidden;
        
        

        private PagesToNavbarItemsMultiConverter(bool hidden)
        {
            m_hidden = hidden;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return Binding.DoNothing;

            List<Page> result = new List<Page>();

            // The second value may be any object whose ToString parses as a double under the
            // current culture, such as a boxed double width. Otherwise an empty list is returned.
            if ((values[0] is PagesNavigator folder
                && values[1] != null)
                && double.TryParse(values[1].ToString(), out double viewportWidth))
            {
                // Only pages flagged IsInTabBar count, taken in the navigator's SortAz order.
                List<Page> pages = GetOrderedPages(folder, folder.SortAz).Where(p => p.IsInTabBar).ToList();

                double widthOffset = viewportWidth - 44 /*± margines sinistra e destra del componente*/;
                double currentSize = 0;

                // When not all pages fit, one 125 slot is reserved up front. With width 600 the
                // limit is 556, and 6 pages need 750, so the count starts at 125.
                if (pages.Count * 125 > widthOffset)
                    currentSize += 125;

                // Continuing the example, Hidden lets pages 1–4 take the total from 125 to 625 and
                // then collects pages 5 and 6.
                if (m_hidden)
                {
                    foreach (Page page in pages)
                    {
                        if (currentSize < widthOffset)
                            currentSize += 125;
                        else
                            result.Add(page);
                    }
                }
                else
                {
                    // Default adds pages while the total is below the limit. Pages 1–4 are added,
                    // and the total of 625 stops at page 5, giving [1, 2, 3, 4].
                    foreach (Page page in pages)
                    {
                        if (currentSize < widthOffset)
                        {
                            result.Add(page);

                            currentSize += 125;
                        }
                        else
                        {
                            // The early return stops at the first page that does not fit, so later
                            // pages are never considered.
                            return result;
                        }
                    }
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

        /// <summary>
        /// Yields pages depth first. A nested folder's pages appear in place of the folder. The
        /// recursive call passes no sortAz, so nested folders are ordered by Index even when sortAz
        /// is true.
        /// </summary>
        public static IEnumerable<Page> GetOrderedPages(PagesFolder folder, bool sortAz = false)
        {
            // OrderBy is stable, so items with equal Name or Index keep their order in Items.
            foreach (var folderPagesFolder in sortAz ? folder.Items.OrderBy(i => i.Name) : folder.Items.OrderBy(i => i.Index))
            {
                if (folderPagesFolder is Page page)
                    yield return page;

                else if (folderPagesFolder is PagesFolder folderInFolder)
                    foreach (var pagesInFolderFolder in GetOrderedPages(folderInFolder))
                        yield return pagesInFolderFolder;
            }
        }

        private static class Instancer
        {
            public static readonly PagesToNavbarItemsMultiConverter _Instance = new PagesToNavbarItemsMultiConverter(false);
            public static readonly PagesToNavbarItemsMultiConverter _HiddenInstance = new PagesToNavbarItemsMultiConverter(true);
        }
    }
}
