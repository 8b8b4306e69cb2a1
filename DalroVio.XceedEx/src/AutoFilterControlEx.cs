using System;
using System.Collections.Generic;
using System.Windows;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Reflection;

namespace DalroVio.XceedEx
{
    /// <summary>
    /// Attached to a TextBox inside an Xceed AutoFilterControl, this turns the box into a
    /// case-insensitive "contains" filter on its column's rows.
    /// </summary>
    public class AutoFilterControlEx
    {
        public static readonly DependencyProperty IsAutoFilterControlTextBoxProperty =
            DependencyProperty.RegisterAttached("IsAutoFilterControlTextBox", typeof(bool), typeof(AutoFilterControlEx), 
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, OnIsAutoFilterControlTextBoxChanged));

        [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
        public static bool GetIsAutoFilterControlTextBox(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAutoFilterControlTextBoxProperty);
        }

        public static void SetIsAutoFilterControlTextBox(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAutoFilterControlTextBoxProperty, value);
        }

        // Clears the cached auto filter textbox of the given column
        public static void ClearColumnAutoFilterControl(ColumnBase column)
        {
            TextBox textbox;
            // Boxes are keyed by the column's hash code, and only the first box registered for a
            // column is kept, so a later box for the same column is not the one cleared here.
            if (m_CachedTextbox.TryGetValue(column.GetHashCode(), out textbox))
            {
                textbox.Clear();
            }
        }

        // When we set to True, apply the Custom Filter to the CollectionView
        // When we we set to False, remove the filter on the data
        private static void OnIsAutoFilterControlTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (bool)e.NewValue;

            var textbox = d as TextBox;
            if (textbox != null)
            {
                var column = GetColumn(textbox);
                if (column != null)
                {
                    // The cache and the per-grid filter table are filled whether the value turns
                    // on or off.
                    if (!m_CachedTextbox.ContainsKey(column.GetHashCode()))
                    {
                        m_CachedTextbox.Add(column.GetHashCode(), textbox);
                    }

                    int gridHash = column.DataGridControl.GetHashCode();
                    if (!m_GridPropertyTextFilter.ContainsKey(gridHash))
                    {
                        m_GridPropertyTextFilter.Add(gridHash, new Dictionary<string, string>());
                    }
                    // Item properties are looked up by the field name with every "Property"
                    // removed, so a field "NameProperty" filters on the item's "Name".
                    string propertyName = column.FieldName.Replace("Property", string.Empty);
                    if (!m_GridPropertyTextFilter[gridHash].ContainsKey(propertyName))
                    {
                        m_GridPropertyTextFilter[gridHash].Add(propertyName, string.Empty);
                    }
                    else
                    {// reset 
                        // Re-registering a column empties its saved text, so every row matches
                        // that column again until the user types.
                        m_GridPropertyTextFilter[gridHash][propertyName] = string.Empty;
                    }
                    // The filter delegate takes no grid argument, so it reads this field to pick
                    // its table of texts.
                    m_CurrentGrid = gridHash;

                    var collecView = GetCollectionView(column);                    
                    if (value)
                    {
                        textbox.TextChanged += OnAutoFilterControlTextChanged;
                        if (collecView != null)
                        {
                            // The delegate is set only when the ItemsSource is already a
                            // DataGridCollectionView; a source set later gets no filter from this
                            // call.
                            collecView.Filter = item => { m_CurrentGrid = gridHash; return OnDataGridCollectionViewSourceFilter(item); };
                        }
                    }
                    else
                    {
                        textbox.TextChanged -= OnAutoFilterControlTextChanged;
                        if (collecView != null)
                        {
                            // Clearing sets Filter to null, which drops the filtering of every
                            // column on that grid, not just this one.
                            collecView.Filter = null;
                        }                        
                    }

                }
            }
        }
       

        // When the AutoFilter textbox Text is changed refresh the filter of the collection
        private static void OnAutoFilterControlTextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = (TextBox)sender;
            var column = GetColumn(textbox);
            if (column != null)
            {
                int gridHash = column.DataGridControl.GetHashCode();
                string propertyName = column.FieldName.Replace("Property", string.Empty);
                var collecView = GetCollectionView(column);
                Dictionary<string, string> propertyTextValue;
                string existingText;
                // Text changes count only for columns registered through the attached property; a
                // column with no saved entry is ignored.
                if (collecView != null && m_GridPropertyTextFilter.TryGetValue(gridHash, out propertyTextValue) && propertyTextValue.TryGetValue(propertyName, out existingText))
                {
                    // The grid is set before Refresh because the filter runs during Refresh and
                    // reads this field.
                    m_CurrentGrid = gridHash;
                    propertyTextValue[propertyName] = textbox.Text;

                    // reset the filter
                    collecView.Refresh();
                }
            }
        }

       // This filters the source of the grid with the current String value from the textbox inside the property with matching column "FieldName" 
        private static bool OnDataGridCollectionViewSourceFilter(object sender)
        {
            // The argument is the row item, not a view, so reflection runs on the item's own
            // runtime type.
            var collectionViewType = sender.GetType();// get the runtime type
            Dictionary<string, string> propertyTextValue;
            if (m_GridPropertyTextFilter.TryGetValue(m_CurrentGrid, out propertyTextValue))
            {
                // Every registered column that names an item property must match for the row to
                // stay, so the filters combine with AND; an empty text matches any non-null value.
                foreach(string propertyName in propertyTextValue.Keys)
                {
                    PropertyInfo prop = collectionViewType.GetProperty(propertyName); // get the property on the item e.g. .NetworkName
                    // A field that is no property of the item does not narrow the rows.
                    if (prop == null)
                        continue;
                    // A value that is no string is matched by its text; a null value hides the row
                    // even when the filter text is empty.
                    object value = prop.GetValue(sender, null);
                    string propvalue = value == null ? null : value.ToString(); // get the string value from the item property
                    // search the string value for the Text
                    if (propvalue == null || propvalue.IndexOf(propertyTextValue[propertyName], StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        return false;// if didnt find return false
                    }
                }
                return true;                
            }
            // With no table for the current grid, every row is hidden.
            return false;
        }

        private static CollectionView GetCollectionView(ColumnBase column)
        {
            CollectionView collecView = null;
            if (column != null)
            {
                //Get the grid's item source
                //(null when the ItemsSource is not a DataGridCollectionView or has not been set to the grid yet)
                DataGridControl grid = column.DataGridControl;
                // Other ItemsSource types, or no source yet, give null, and callers then skip
                // filtering.
                DataGridCollectionView dataGridCollView = grid.ItemsSource as DataGridCollectionView;// grab the (runtime type) grid's data source i.e. DataGridCollectionView
                collecView = dataGridCollView;
            }
            return collecView;
        }

        private static ColumnBase GetColumn(DependencyObject obj)
        {
            ColumnBase column = null;

            // The search starts one level above the box and climbs until an AutoFilterControl is
            // found or the root is passed, which yields null.
            DependencyObject parentObject = VisualTreeHelper.GetParent(obj);// Grab the ColumnMenu parent
            while (parentObject != null)
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
                if (parentObject is AutoFilterControl)
                {
                    break;
                }
            }

            if (parentObject != null)
            {
                var afc = (AutoFilterControl)parentObject; // grab the autofilter control which has the AutofilterColumn Property
                column = afc.AutoFilterColumn;
            }
            return column;
        }

        private static readonly Dictionary<int, Dictionary<string, string>> m_GridPropertyTextFilter = new Dictionary<int, Dictionary<string, string>>();
        private static readonly Dictionary<int, TextBox> m_CachedTextbox = new Dictionary<int, TextBox>();
        private static int m_CurrentGrid;
    }
}
