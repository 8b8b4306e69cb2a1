using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Combo box options for damping mode.
    /// </summary>
    public enum DampingMode : short
    {
        /// <summary>
        /// Values 0 and 1.
        /// </summary>
        [Description("Off")]
        Off = 0,
        [Description("Manual")]
        Manual = 1,
        Enabled = Manual,
        Disabled = Off,
        // DalroVio.Audio.Models.DSP4's DSP4 names for the same pair.
        NoDamping = Off,
        Damping_OverDampedResponse = Manual,
        [Description("Simulated damping")]
        SimulatedDamping = 2,
        Ultra = 3,
        On = Manual,
        // Modes DalroVio.Audio.Models.Windows.Converters's damping converter names (values not given by the sources).
        Level = 4,
        EqualizedIr = 5,

    }

}
