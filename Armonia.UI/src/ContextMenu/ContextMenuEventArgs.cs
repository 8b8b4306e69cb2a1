using System;

namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Shared payload for context menu events. All values are fixed at construction.
    /// </summary>
    public class ContextMenuEventArgs : EventArgs
    {
        #region Public properties

        /// <summary>
        /// Gets the owner of this contextual menu event
        /// </summary>
        public IHaveContextMenu Owner { get; private set; }

        /// <summary>
        /// Gets the contextual menu related to this event
        /// </summary>
        public IContextMenu ContextMenu { get; private set; }

        /// <summary>
        /// Gets the context object related to this event
        /// </summary>
        public object Context { get; private set; }

        #endregion

        #region Public constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuEventArgs"/> class
        /// </summary>
        /// <param name="owner">The owner of this event</param>
        /// <param name="contextMenu">The context menu asosciated with this event</param>
        /// <param name="context">The context object that is asossciated with this event</param>
        public ContextMenuEventArgs(IHaveContextMenu owner, IContextMenu contextMenu, object context) {
            // No null checks are made, so Context may legitimately be null, which matches the
            // default of ShowContextMenu.
            this.Owner = owner;
            this.ContextMenu = contextMenu;
            this.Context = context;
        }

        #endregion
    }
}
