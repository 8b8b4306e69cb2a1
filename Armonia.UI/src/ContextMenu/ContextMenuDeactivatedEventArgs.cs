namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Raised after a context menu deactivates. WasClosed tells a real close apart from a plain
    /// deactivation.
    /// </summary>
    public class ContextMenuDeactivatedEventArgs : ContextMenuEventArgs
    {
        #region Public properties

        /// <summary>
        /// Gets a bool indicating if the context menu was closed
        /// </summary>
        public bool WasClosed { get; private set; }

        #endregion

        #region Public constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuDeactivatedEventArgs"/> class
        /// </summary>
        /// <param name="owner">The owner of this event</param>
        /// <param name="contextMenu">The context menu asosciated with this event</param>
        /// <param name="context">The context object that is asossciated with this event</param>
        /// <param name="wasClosed">Gets a value indicating if the context menu was closed</param>
        public ContextMenuDeactivatedEventArgs(IHaveContextMenu owner, IContextMenu contextMenu, object context, bool wasClosed)
            : base(owner, contextMenu, context) {
            this.WasClosed = wasClosed;
        }

        #endregion
    }
}
