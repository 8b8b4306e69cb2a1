using P=DalroVio;
using PM=DalroVio.MVVM;
using System.Collections.Generic;
using Armonia.UI.Menu;

namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Provides items that a broader context menu can merge into its own, but only into menus whose
    /// AcceptsSharedItems is true.
    /// </summary>
    public interface IHaveSharedContextMenuItems
    {
        /// <summary>
        /// Gets a bool value indicating if the current instance breaks the context menu items sharing
        /// with broaders contextual menus targets. 
        /// </summary>
        bool BreaksContextMenuItemsSharing { get; }

        /// <summary>
        /// Creates the context menu items to be shared with the broaders contextual menu targets
        /// </summary>
        /// <param name="context">The context object for the contextual menu that will consume the shared items</param>
        /// <returns>A collection of contextual menu items</returns>
        IEnumerable<IMenuItem> CreateSharedContextMenuItems(object context = null);
    }
}
