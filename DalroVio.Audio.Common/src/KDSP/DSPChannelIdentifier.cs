using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Pseudo-physical addressing. DSP_0 identifies CH1/CH2 and DSP_1 identifies CH3/CH4.
    /// </summary>
    public enum DSPChannelIdentifier : byte
    {
        /// <summary>
        /// The identifiers are zero-based: Channel1 is 0 and Channel8 is 7.
        /// </summary>
        [Description("Channel 1")]
        Channel1 = 0,
        [Description("Channel 2")]
        Channel2,
        [Description("Channel 3")]
        Channel3,
        [Description("Channel 4")]
        Channel4,
        [Description("Channel 5")]
        Channel5,
        [Description("Channel 6")]
        Channel6,
        [Description("Channel 7")]
        Channel7,
        [Description("Channel 8")]
        Channel8,
        [Description("Global")]
        Global,

        // The DSP4's single input as DalroVio.Audio.Models.DSP4's input equalizer names it (values not given by the sources).
        First,
        Main,
        Master,
        BOTH,

        // Names DalroVio.Audio.Network.Protocols.RCP.Messages's K-series handler gives to the first and second KDSP channel blocks (the
        // input/analog block and the output block its own read decoder maps to Channel1/Channel2).
        Zero = Channel1,
        A = Channel1,
        Analog = Channel1,
        KDSPChannelIn = Channel1,
        KDSPChannelOut = Channel2

    }
}
