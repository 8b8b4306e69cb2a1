/*
 * Attaches to a ListBox so that checking or unchecking any toggle button inside an item selects
 * that item's data. Selection then follows the check change itself rather than relying on a click
 * reaching the item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Xaml.Behaviors;

namespace DalroVio.Controls.AttachedBehaviours.ListBox
{
    /// <remarks>
    /// See: https://stackoverflow.com/questions/59945870/why-doesnt-listbox-selecteditem-get-set-upon-checkbox-check-unless-item-is-clic
    /// </remarks>
    public class SelectItemOnCheckBoxCheck : Behavior<System.Windows.Controls.ListBox>
    {
        #region Methods

        private void handler(object s, RoutedEventArgs e)
        {
            // OriginalSource is the toggled control, and its DataContext is expected to be the
            // item data used to look up the container.
            if (e.OriginalSource is not FrameworkElement item) return;

            var dataContext = item.DataContext;
            // Returns when that data is not an item of this ListBox or its container has not been
            // generated.
            if (AssociatedObject.ItemContainerGenerator.ContainerFromItem(dataContext) is not ListBoxItem container) return;

            AssociatedObject.SelectedItem = container.DataContext;
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();

            // Passing true lets the handler run even for events that are already marked handled.
            AssociatedObject.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(handler), true);
            AssociatedObject.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(handler), true);
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            // RemoveHandler matches by target and method, so a new delegate instance still removes
            // the one added earlier.
            AssociatedObject.RemoveHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(handler));
            AssociatedObject.RemoveHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(handler));

            base.OnDetaching();
        }
        #endregion
    }
}
