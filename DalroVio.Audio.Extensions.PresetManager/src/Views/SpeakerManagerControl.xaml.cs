/*
 * Code-behind for a Syncfusion grid of speaker presets. It keeps the grid's column filters in step
 * with the filter properties of a PresetManagerFeature data context and lets header checkboxes set
 * the Upload, Override or Lock flag on every visible row. Loaded subscribes to the view model's
 * PropertyChanged and builds every column filter, and Unloaded removes that subscription. Each
 * later filter-property change rebuilds only its own column through setFilter. After a flag
 * changes, the count of flagged rows in the whole table is written back to SpSelectedPresets.
 * m_isSelectingAll skips per-row recounts while a bulk update is running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;

namespace DalroVio.Audio.Extensions.PresetManager.Views
{
    /// <summary>
    /// Interaction logic for SpeakerManagerControl.xaml
    /// </summary>
    public partial class SpeakerManagerControl
    {
        /// <summary>
        /// True only while updateChecked writes a column across rows, so checkbox events raised
        /// during that loop skip the recount and one recount runs at the end.
        /// </summary>
        private bool m_isSelectingAll;
        public SpeakerManagerControl()
        {
            InitializeComponent(); 
            Loaded += SpeakerManagerControl_Loaded;
            Unloaded += SpeakerManagerControl_Unloaded;

            // Sets the initial sort of the grid on the Brand column.
            speakerLibraryGrid.SortColumnDescriptions.Add(new SortColumnDescription() { ColumnName = "Brand" });
        }

        private void SpeakerManagerControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.PresetManagerFeature dataContext)
            {
                dataContext.PropertyChanged -= dataContext_PropertyChanged;
            }
        }

        private void SpeakerManagerControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.PresetManagerFeature dataContext)
            {
                dataContext.PropertyChanged += dataContext_PropertyChanged;
            }

            // Runs after the subscription so that every column starts from the view model's
            // current values, even values set before this event handler was attached.
            buildFilterPredicates();  
        }

        private void buildApplicationFilterPredicates()
        {
           string applicationValue = "";
           if (DataContext is ViewModels.PresetManagerFeature viewModel)
           {
               applicationValue = viewModel.ApplicationFilter;
           }
           setFilter("Application", FilterType.StartsWith, applicationValue);   
        }

        private void buildBrandFilterPredicates()
        {
            string brandValue = "";
            if (DataContext is ViewModels.PresetManagerFeature viewModel)
            {
                brandValue = viewModel.BrandFilter;
            }
            setFilter("Brand", FilterType.StartsWith, brandValue);
        } 

        private void buildFamilyFilterPredicates()
        {
            string familyValue = "";
            if (DataContext is ViewModels.PresetManagerFeature viewModel)
            {
                familyValue = viewModel.FamilyFilter;
            }
            setFilter("Family", FilterType.StartsWith, familyValue);
        }

        private void buildFilterPredicates()
        {
            buildBrandFilterPredicates();
            buildFamilyFilterPredicates();
            buildModelFilterPredicates();
            buildApplicationFilterPredicates();
            buildWaysNumFilterPredicates();
            buildIsSnapFilterPredicates();
        }

        private void buildIsSnapFilterPredicates()
        {
           // The validity check returns true for the value true, so this filter is always added
           // and only rows whose IsSnappable equals true are shown; no property change rebuilds
           // it.
           setFilter<bool>("IsSnappable", FilterType.Equals, true, x => x == true);   
        } 

        private void buildModelFilterPredicates()
        {
            string modelValue = "";
            if (DataContext is ViewModels.PresetManagerFeature viewModel)
            {
                modelValue = viewModel.ModelFilter;
            }
            setFilter("Model", FilterType.StartsWith, modelValue);
        }

        private void buildWaysNumFilterPredicates()
        {
            // The -1 default fails the x > 0 check, so a missing view model, or a WaysNumberFilter
            // of 0 or less, leaves the column unfiltered; for example, 3 adds an Equals 3
            // predicate.
            int waysNumValue = -1;
            if (DataContext is ViewModels.PresetManagerFeature viewModel)
            {
                waysNumValue = viewModel.WaysNumberFilter;
            }
            setFilter<int>("WaysNum", FilterType.Equals, waysNumValue, x => x > 0);
        }
        
        private void setFilter<T>(string columnName, FilterType type, T filterValue, Predicate<T> isValid = null)
        {
            // Clearing first makes each call replace the column's filter rather than stack a new
            // predicate on older ones; if isValid rejects the value, the column is left with no
            // filter.
            speakerLibraryGrid.Columns[columnName].FilterPredicates.Clear();
           if(isValid is null || isValid(filterValue)) 
               speakerLibraryGrid.Columns[columnName].FilterPredicates.Add(
                   new FilterPredicate() { FilterType = type, FilterValue = filterValue });  
        }
       
       

       
        /// <summary>
        /// Handles only the five text and number filter properties, rebuilding just the matching
        /// column; all other property names are ignored.
        /// </summary>
        private void dataContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "BrandFilter":
                    buildBrandFilterPredicates();
                    break;
                case "FamilyFilter":
                    buildFamilyFilterPredicates();
                    break;
                case "ModelFilter":
                    buildModelFilterPredicates();
                    break;
                case "ApplicationFilter":
                    buildApplicationFilterPredicates();
                    break;
                case "WaysNumberFilter":
                    buildWaysNumFilterPredicates();
                    break; 
                default: break; 
            } 
        }
        private void SpListCheckBox_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox))
                return;

            if (!m_isSelectingAll)
                UpdateSelectedCount();
        }

        private bool updateChecked(string column, bool isChecked)
        {
            m_isSelectingAll = true;
            // View.Records holds the records left after filtering, so only visible rows are
            // gathered, and each write goes to the underlying DataRow in the table.
            List<DataRow> r = speakerLibraryGrid.View.Records.Select(record => record.Data).OfType<DataRowView>().Select(item => item.Row).ToList();
            foreach (DataRow row in r)
                row[column] = isChecked;
            UpdateSelectedCount();
            m_isSelectingAll = false;

            // Compares the visible row count with the count of visible rows whose column just set
            // is true; the result is true only when the two counts match.
            return r.Count == r.Count(item => (bool)item[column]);
        }

        private void UpdateSelectedCount() {
            var viewModel = (ViewModels.PresetManagerFeature)DataContext;
            // Counts every row in the table, hidden ones included, and counts a row once however
            // many of its three flags are set; a row with both Upload and Lock true adds 1.
            viewModel.SpSelectedPresets = viewModel.SpeakersLibrary.Rows.OfType<DataRow>().Count(row => (bool)row["Upload"] == true || (bool)row["Override"] == true || (bool)row["Lock"] == true);
        }

        /// <summary>
        /// Maps the clicked header checkbox's Name to its column; any other name returns without
        /// changes.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if(cb == null)
                return;

            string column = null;
            switch (cb.Name)
            {
                case "UploadCheckBox":
                    column = "Upload";
                    break;
                case "OverrideCheckBox":
                    column = "Override";
                    break;
                case "LockCheckBox":
                    column = "Lock";
                    break;
            }

            if(column is null)
                return;

            // A null state is read as false, so the column is cleared on all visible rows.
            var isChecked = cb.IsChecked ?? false;
            var allUpdated = updateChecked(column, isChecked);
            // If the box was checked but some visible row did not end up true, the box is set to
            // the indeterminate state rather than to checked.
            if (isChecked && !allUpdated)
            {
                //if all rows are not changed, let's cancel this change
                (cb).IsChecked = default(bool?);
            }
            else
                cb.IsChecked = isChecked;

        }

    }
}
