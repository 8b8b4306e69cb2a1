using System;

namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Specifies the <see cref="IDockable"/> UI behavior. The values are bits shared with
    /// <see cref="DockingRules"/> (see IDockableExtensions.Coerce), so modes can be combined
    /// as a mask, e.g. for IShell.CloseAllPanes.
    /// </summary>
    /// <remarks>
    /// Document, Details and AutoHideDock are used by the shell and the window manager only; a
    /// DockingMode is never stored nor sent, so the values below are free to follow the rules'
    /// bits.
    /// </remarks>
    [Flags]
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

        /// <summary>
        /// Specifies that the receiver is showed as a tabbed document in the middle area: the
        /// tabbed UI-behavior, so DockingRules.Tabbed allows it.
        /// </summary>
        Document = Tabbed,

        /// <summary>
        /// Specifies that the receiver is showed as a details pane. No rule allows it by itself,
        /// so it is coerced to the first mode the rules allow.
        /// </summary>
        Details = 0x8,

        /// <summary>
        /// Specifies that the receiver is showed docked and hidden until it is pointed at. No rule
        /// allows it by itself, so it is coerced to the first mode the rules allow.
        /// </summary>
        AutoHideDock = 0x10,

        /// <summary>
        /// The name (so spelt) another version gives to <see cref="Floating"/> (Armonia's legacy tool windows).
        /// </summary>
        Foating = Floating,
    }
}
