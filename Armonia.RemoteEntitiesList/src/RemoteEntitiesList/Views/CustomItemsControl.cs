using System;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.RemoteEntitiesList.Views
{
    /// <summary>
    /// Custom items control.
    /// </summary>
    public class CustomItemsControl : ItemsControl
    {
        /// <summary>
        /// Gets the container for item override.
        /// </summary>
        /// <returns>The container for item override.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every item gets a fresh ContentControl rather than the default ContentPresenter, so
            // item templates and the template selector apply through its content.
            return new ContentControl() ;
        }

        /// <summary>
        /// Determines whether this instance is item its own container override the specified item.
        /// </summary>
        /// <returns><c>true</c> if this instance is item its own container override the specified item; otherwise, <c>false</c>.</returns>
        /// <param name="item">Item.</param>
        protected override Boolean IsItemItsOwnContainerOverride(Object item)
        {
            // Returning false makes even UI elements in the source get wrapped, so every item has
            // a ContentControl container.
            return false ;
        }
    }
}
