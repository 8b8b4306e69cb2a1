using DalroVio.Controls.Attributes;

namespace DalroVio.Audio.Windows.Enums
{
    /// <summary>
    /// Describe system modes.
    /// </summary>
    public enum SystemMode
    {
        /// <summary>
        /// System totally offline.
        /// </summary>
        Offline,
        /// <summary>
        /// System emulation offline.
        /// </summary>
        Emulation,
        /// <summary>
        /// System online.
        /// </summary>
        Deployed,
    }

    /// <summary>
    /// Describe the project mode.
    /// </summary>
    public enum ProjectMode : uint
    {
        /// <summary>
        /// The touring.
        /// </summary>
        Touring = 0,
        /// <summary>
        /// The installation.
        /// </summary>
        Installation = 1
    }

    /// <summary>
    /// Describe the state of a way.
    /// </summary>
    public enum WayState
    {
        /// <summary>
        /// The way is visible.
        /// </summary>
        Visible,
        /// <summary>
        /// The way is hidden.
        /// </summary>
        Hidden,
        /// <summary>
        /// The way is off.
        /// </summary>
        Off,
    }
}
