/*
 * Base WPF UserControl with three dependency properties: a DataTable library, a refreshing flag
 * and a selected DataRowView. Changes to the library and the flag go through static callbacks,
 * which cast the sender and pass the old and new values to protected virtual hooks. Those hooks
 * and the Loaded and Unloaded handlers do nothing here, so derived controls override them to
 * react. SelectedRow has no callback but binds two-way by default, so a binding written without a
 * Mode writes the control's selection back to its source.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Controls
{
    public class BaseLibraryControl : UserControl
    {
        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public DataRowView SelectedRow
        {
            get => (DataRowView)GetValue(SelectedRowProperty);
            set => SetValue(SelectedRowProperty, value);
        }

        public DataTable Library
        {
            get => (DataTable)GetValue(LibraryProperty);
            set => SetValue(LibraryProperty, value);
        }

        /// <summary>
        /// Subscribing here routes Loaded and Unloaded of every instance, subclasses included, to
        /// the virtual handlers, so a subclass overrides them rather than subscribing again.
        /// </summary>
        public BaseLibraryControl()
        {
            Loaded += Control_Loaded;
            Unloaded += Control_Unloaded;
        }

        protected virtual void Control_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void Control_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The default is null and the callback runs when the value changes, including to or from
        /// null, so OnLibraryChanged overrides must accept null on either side.
        /// </summary>
        public static readonly DependencyProperty LibraryProperty =
            DependencyProperty.Register("Library", typeof(DataTable), typeof(BaseLibraryControl),
                new PropertyMetadata(null, onLibraryChanged));

        // Using a DependencyProperty as the backing store for IsRefreshing.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsRefreshingProperty = DependencyProperty.Register("IsRefreshing",
            typeof(bool), typeof(BaseLibraryControl),
            new PropertyMetadata(false, onIsRefreshingChanged));


        // Using a DependencyProperty as the backing store for SelectedRow.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedRowProperty = DependencyProperty.Register("SelectedRow",
            typeof(DataRowView), typeof(BaseLibraryControl), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The static form is required by PropertyMetadata; unboxing both values to bool works
        /// because the property is registered as bool with a false default.
        /// </summary>
        private static void onIsRefreshingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseLibraryControl)d).OnIsRefreshingChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private static void onLibraryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseLibraryControl)d).OnLibraryChanged((DataTable)e.OldValue, (DataTable)e.NewValue);
        }

        protected virtual void OnIsRefreshingChanged(bool oldValue, bool newValue)
        {
            /* Do Nothing */
        }

        protected virtual void OnLibraryChanged(DataTable oldValue, DataTable newValue)
        {
            /* Do Nothing */
        }
    }
}
