using System;

namespace DalroVio.Audio.Windows.InstallSys.Discovery
{
    /// <summary>
    /// Device matching type
    /// </summary>
    [Flags]
    public enum DeviceType
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Amplifier
        /// </summary>
        Amplifier = 1,
        /// <summary>
        /// Wall mount
        /// </summary>
        WallMount = 2,
        /// <summary>
        /// Server
        /// </summary>
        Server = 4,
        /// <summary>
        /// Fallback
        /// </summary>
        Fallback = 8,
        /// <summary>
        /// Node
        /// </summary>
        Node = 16,
        /// <summary>
        /// Verso
        /// </summary>
        Verso = 32
    }
}
