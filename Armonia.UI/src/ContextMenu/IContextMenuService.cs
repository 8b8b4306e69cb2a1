using P = DalroVio;
using System;
using DalroVio.MVVM;
using System.Windows;
using DalroVio.MVVM.Interfaces;
using DalroVio.Extensions;
using System.Windows.Controls;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Creates and shows context menus and raises lifecycle events for them, in the order Created,
    /// Activated, then Deactivated.
    /// </summary>
    public interface IContextMenuService
    {
        /// <summary>
        /// Occurs when a contextual menus factory is asked to create a contextual menu
        /// </summary>
        event EventHandler<ContextMenuEventArgs> ContextMenuCreated;

        /// <summary>
        /// Occurs after a contextual menu is activated
        /// </summary>
        event EventHandler<ContextMenuEventArgs> ContextMenuActivated;

        /// <summary>
        /// Occurs after a contextual menu is deactivated
        /// </summary>
        event EventHandler<ContextMenuDeactivatedEventArgs> ContextMenuDeactivated;

        /// <summary>
        /// Shows the contextual menu
        /// </summary>
        /// <param name="provider">The item that provides the contextual menu</param>
        /// <param name="context">The context of the contextual menu</param>
        void ShowContextMenu(IHaveContextMenu provider, object context = null);

        /// <summary>
        /// Binds the contextual menu specified by the provider instance to the view
        /// </summary>
        /// <param name="provider">The provider of the contextual menu instance</param>
        /// <param name="view">The view type to be bound to</param>
        /// <param name="context">The context of the contextual menu</param>
        void Bind(IHaveContextMenu provider, object view, object context = null);
    }
}
