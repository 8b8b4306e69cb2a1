using System;
using System.Collections;
using System.Linq;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace DalroVio.Audio.Models.Torvaza.Views
{
    /// <summary>
    /// The speaker library's column filters outlive the view: they are kept (in m_filters, one list
    /// of filter values per column) when the view unloads and put back when the grid gets its rows
    /// again.
    /// </summary>
    public partial class InternalRoutingView
    {
        private void InternalRoutingView_Unloaded(object sender, RoutedEventArgs e)
        {
            speakerLibraryGrid.ItemsSourceChangeCompleted -= speakerLibraryGrid_ItemsSourceChangeCompleted;

            var view = speakerLibraryGrid.ItemsSource as DataGridCollectionView;
            if (view == null)
                return;

            m_filters.Clear();
            foreach (var entry in view.AutoFilterValues)
                m_filters[entry.Key] = entry.Value.Cast<object>().ToList();
        }

        private void speakerLibraryGrid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        {
            var view = speakerLibraryGrid.ItemsSource as DataGridCollectionView;
            if (view == null)
                return;

            foreach (var entry in m_filters)
            {
                if (!view.AutoFilterValues.TryGetValue(entry.Key, out IList values))
                    continue;

                values.Clear();
                foreach (var value in entry.Value)
                    values.Add(value);
            }
        }
    }
}
