namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Specifies the side of a pane.
    /// </summary>
    public enum DockSide {
        /// <summary>
        /// The left side.
        /// </summary>
        Left,
        /// <summary>
        /// The top side.
        /// </summary>
        Top,
        /// <summary>
        /// The right side.
        /// </summary>
        Right,
        /// <summary>
        /// The bottom side.
        /// </summary>
        Bottom,
        /// <summary>
        /// No side: the pane is not docked to a side.
        /// </summary>
        None,
        /// <summary>
        /// The document area in the middle.
        /// </summary>
        Document,
        /// <summary>
        /// No side asked for: the window manager places the pane.
        /// </summary>
        Unspecified,
    }
}
