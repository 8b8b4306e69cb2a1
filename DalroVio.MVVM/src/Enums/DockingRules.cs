using System;

namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Specifies the <see cref="IDockable"/> allowed UI behaviors.
    /// </summary>
    [Flags]
    public enum DockingRules {
        /// <summary>
        /// Specifies that the receiver can be showed in a docked UI-behavior.
        /// </summary>
        Docked = 0x1,

        /// <summary>
        /// Specifies that the receiver can be showed in a tabbed UI-behavior.
        /// </summary>
        Tabbed = 0x2,

        /// <summary>
        /// Specifies that the receiver can be showed in a floating UI-behavior.
        /// </summary>
        Floating = 0x4,

        /// <summary>
        /// Specifies that the receiver can be showed by any of the available UI-behavior.
        /// </summary>
        All = Docked | Tabbed | Floating,

        /// <summary>
        /// The name another version gives to <see cref="All"/> (Armonia's legacy feature and plug-in panes).
        /// </summary>
        Dockable = All,

        /// <summary>
        /// The name another version gives to <see cref="All"/> (the default rules of DalroVio.UI.ViewModels's dockable shell panes).
        /// </summary>
        Default = All,
    }
}
