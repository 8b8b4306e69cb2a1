namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Specifies the <see cref="IDockable"/> UI behavior.
    /// </summary>
    public enum DockingMode {
        /// <summary>
        /// Specifies that the receiver is showed in a docked UI-behavior.
        /// </summary>
        Docked = 0x1,

        /// <summary>
        /// Specifies that the receiver is showed in a tabbed UI-behavior.
        /// </summary>
        Tabbed = 0x2,

        /// <summary>
        /// Specifies that the receiver is showed in a floating UI-behavior.
        /// </summary>
        Floating = 0x4,
    }
}
