/*
 * Code-behind for a speaker library grid whose DataContext must be a PresetManagerFeature. Cell
 * checkboxes commit their edit and recount, into SpSelectedPresets, the library rows with Upload,
 * Override or Lock set. Header checkboxes write one column across every grid row and recount once.
 * m_isSelectingAll marks such a header pass so cell handlers skip their recount, and a one-shot
 * 100 ms timer clears it. A separate filter callback hides rows failing the path, snappable,
 * brand, family, model or ways tests.
 */
using Caliburn.Micro;
using DalroVio.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;

namespace DalroVio.Audio.Features.PresetManager
{
    public partial class SpeakerManagerControl : UserControl
    {
        /// <summary>
        /// True during a header checkbox pass; only Timer_Elapsed clears it, about 100 ms after the
        /// last change.
        /// </summary>
        private bool m_isSelectingAll = false;
        private System.Threading.Timer m_Timer;

        public SpeakerManagerControl()
        {
            InitializeComponent();

            // Built disarmed; each checkbox change re-arms it as a one-shot 100 ms delay, so rapid
            // changes push the reset back.
            m_Timer = new System.Threading.Timer(Timer_Elapsed);
            m_Timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread; it clears the flag and disarms the
        /// timer.
        /// </summary>
        private void Timer_Elapsed(object state)
        {
            m_isSelectingAll = false;
            m_Timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        private void SpListCheckBox_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox))
                return;

            // Without an enclosing DataCell there is no row to commit, so the change is ignored.
            var dataCell = ((UIElement)sender).FindParent<DataCell>();

            if (dataCell == null)
                return;

            // Running a timer to avoid lagging when selected
            m_Timer.Change(100, System.Threading.Timeout.Infinite);

            // Commits the cell and its row right away so the bound DataRow holds the new value
            // before the count.
            dataCell.EndEdit();
            dataCell.ParentRow.EndEdit();

            // Only call UpdateSelectedCount the speakers are
            // being selected one by one.
            // Otherwise the selection count is handled
            // in the title checkbox ValueChanged handler
            if (!m_isSelectingAll)
                UpdateSelectedCount();
        }

        /// <summary>
        /// Each header checkbox maps to a column of the same name; an indeterminate (null) state
        /// counts as unchecked.
        /// </summary>
        private void SpTitleUploadCheckBox_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox))
                return;

            SpTitleCheckBox_ValueChanged("Upload", ((CheckBox)sender).IsChecked ?? false);
        }

        private void SpTitleOverrideCheckBox_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox))
                return;

            SpTitleCheckBox_ValueChanged("Override", ((CheckBox)sender).IsChecked ?? false);
        }

        private void SpTitleLockCheckBox_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox))
                return;

            SpTitleCheckBox_ValueChanged("Lock", ((CheckBox)sender).IsChecked ?? false);
        }

        /// <summary>
        /// Column must name a bool column; items that are not DataRowView are skipped. The flag is
        /// set before the writes so cell handlers running meanwhile skip their recount.
        /// </summary>
        private void SpTitleCheckBox_ValueChanged(String column, Boolean isChecked)
        {
            m_isSelectingAll = true;

            foreach (var item in speakerLibraryGrid.Items)
            {
                var spLibrary = item as System.Data.DataRowView;
                if (spLibrary == null)
                    continue;

                spLibrary.Row[column] = isChecked;
            }

            // Update selection count only once when un/check All is hit
            UpdateSelectedCount();

            // Running a timer to avoid lagging when selected
            m_Timer.Change(100, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Counts all rows of SpeakersLibrary, whether or not the view filters them out; a row
        /// counts once however many flags it has. Each flag must hold a bool, not DBNull, or the
        /// cast throws. Example: rows (Upload), (none), (Override, Lock) give 2.
        /// </summary>
        private void UpdateSelectedCount()
        {
            ((PresetManagerFeature)DataContext).SpSelectedPresets = 0;
            foreach (System.Data.DataRow row in ((PresetManagerFeature)DataContext).SpeakersLibrary.Rows)
            {
                if ((bool)row["Upload"] || (bool)row["Override"] || (bool)row["Lock"])
                    ((PresetManagerFeature)DataContext).SpSelectedPresets++;
            }
        }

        private void FilterSpeakersLibrary(object sender, System.Windows.Data.FilterEventArgs e)
        {
            System.Data.DataRowView spLibrary = e.Item as System.Data.DataRowView;

            // Items that are not DataRowView always pass.
            e.Accepted =    spLibrary == null
                         || FilterSpeakerRow(spLibrary.Row);
        }

        /// <summary>
        /// Starts visible and only narrows; a null or DBNull column, or an empty filter, skips its
        /// test. Example: path x.spk2, IsSnappable true, BrandFilter "ab", Brand "ABC" stays
        /// visible.
        /// </summary>
        private bool FilterSpeakerRow(System.Data.DataRow row)
        {
            PresetManagerFeature viewModel = (PresetManagerFeature)DataContext;
            Boolean isViewable = true;

            if (row != null)
            {
                string path = row["Path"] as string;
                if (path != null)
                {
                    //Include any files in the library with a spk2 extension
                    isViewable = System.IO.Path.GetExtension(path).EndsWith("spk2");
                }

                bool? isSnappable = row["IsSnappable"] as bool?;
                if (isSnappable != null)
                {
                    isViewable = isViewable && (bool)isSnappable;
                }

                string brand = row["Brand"] as string;
                if (!string.IsNullOrEmpty(viewModel.BrandFilter) 
                    && brand != null)
                {
                    isViewable = isViewable && brand.StartsWith(viewModel.BrandFilter, StringComparison.OrdinalIgnoreCase);
                }

                string family = row["Family"] as string;
                if (!string.IsNullOrEmpty(viewModel.FamilyFilter) 
                    && family != null)
                {
                    isViewable = isViewable && family.StartsWith(viewModel.FamilyFilter, StringComparison.OrdinalIgnoreCase);
                }

                string model = row["Model"] as string;
                if (!string.IsNullOrEmpty(viewModel.ModelFilter)
                    && model != null)
                {
                    isViewable = isViewable && model.StartsWith(viewModel.ModelFilter, StringComparison.OrdinalIgnoreCase);
                }

                // A WaysNumberFilter of zero or less turns this test off.
                int? waysNum = row["WaysNum"] as int?;
                if (    waysNum != null 
                    && viewModel.WaysNumberFilter > 0)
                {
                    isViewable = isViewable && waysNum == viewModel.WaysNumberFilter;
                }
            }

            return isViewable;
        }
    }
}
