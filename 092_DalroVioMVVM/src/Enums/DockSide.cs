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
    }
}
