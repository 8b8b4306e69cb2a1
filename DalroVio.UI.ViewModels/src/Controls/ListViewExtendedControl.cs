using System.Collections;

using System.Linq;

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Caliburn.Micro;

namespace DalroVio.UI.ViewModels.Controls
{
    /// <summary>
    /// Set of additional methods and dependency properties for list view.
    /// </summary>
    public class ListViewExtendedControl : ListView 
    {
        #region Dependency properties

        /// <summary>
        /// The metadata declares IList, but the change callback casts both old and new values to
        /// IObservableCollection&lt;object&gt;, so a bound list must implement that interface or
        /// the cast throws.
        /// </summary>
        public static readonly DependencyProperty BindableSelectedItemsProperty =
            DependencyProperty.Register(
                "BindableSelectedItems",
                typeof(System.Collections.IList),
                typeof(ListViewExtendedControl),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnBindableSelctedItemsChanged)));

        /// <summary>
        /// Invoked when the value of BindableSelectedItemsProperty changes.
        /// </summary>
        private static void OnBindableSelctedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListViewExtendedControl listView = d as ListViewExtendedControl;
            if (listView != null)
            {
                // Old and new values may each be null when the binding is set for the first time
                // or cleared.
                listView.OnBindableSelectedItemsChanged(
                    (IObservableCollection<object>)e.OldValue, 
                    (IObservableCollection<object>)e.NewValue);
            }
        }

        #endregion Dependency properties

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewExtendedControl"/> class.
        /// </summary>
        public ListViewExtendedControl() : base()
        {
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// Clears the old list and add the selected items of this control into the new list.
        /// </summary>
        protected virtual void OnBindableSelectedItemsChanged(
            IObservableCollection<object> oldList,
            IObservableCollection<object> newList)
        {
            // Clear all items within the old list
            if (oldList != null)
            {
                // The previous target is emptied so that it no longer mirrors this control's
                // selection after the binding moves to another list.
                oldList.Clear();
            }

            // Add all selected items into the new list
            this.AddSelectedItemsToList(newList);
        }

        /// <summary>
        /// Adds all selected items from the listview into the new list.
        /// </summary>
        /// <param name="newList">The new list.</param>
        protected void AddSelectedItemsToList(IObservableCollection<object> newList)
        {
            // If the new list is null, nothing to add
            if (newList == null) { return; }
          
            // A snapshot is taken with ToList so that removal does not enumerate the collection it
            // is modifying; the new list ends up holding only the current selection.
            newList.RemoveRange(newList.ToList());
            // OfType<object> yields every non-null entry of the non-generic SelectedItems as
            // object, so AddRange receives a typed sequence.
            newList.AddRange(this.SelectedItems.OfType<object>());
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets the bindable selected items.
        /// </summary>
        public IObservableCollection<object> BindableSelectedItems
        {
            get { return (IObservableCollection<object>)GetValue(BindableSelectedItemsProperty); }
            set { SetValue(BindableSelectedItemsProperty, value); }
        }

        #endregion Properties
    }
}
