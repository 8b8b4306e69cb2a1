using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.Commands.Misc
{
    /// <summary>
    /// Processing modes the DSP4 protocol handler compares a channel's damping mode with.
    /// </summary>
    public static class Processing
    {
        /// <summary>
        /// Damping simulated by the processing, which the device's damping-mode flag reports as off.
        /// </summary>
        public const DampingMode SimulatedDamping = DampingMode.SimulatedDamping;
    }
}
