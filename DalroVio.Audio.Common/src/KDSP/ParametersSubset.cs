using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// KDSP parameters subsets.
    /// </summary>
    public enum ParametersSubset : byte
    {
        /// <summary>
        /// Channel 1 parameters
        /// </summary>
        [Description("Channel 1 parameters")]
        Channel1,

        /// <summary>
        /// Channel 2 parameters
        /// </summary>
        [Description("Channel 2 parameters")]
        Channel2,

        /// <summary>
        ///  Common parameters
        /// </summary>
        [Description("Common parameters")]
        Common,

        // Another version's names of the channel subsets.
        ChannelA = Channel1,
        ChannelB = Channel2,

        // Subsets the KDSP module and amplifier of 035/009 read (values not given by the sources).
        InputProcessing = 3,
        MixerOutput,
        ModuleChannelA,
        ModuleChannelB,
    }

}
