using System;
using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// KDSP common parameters (Interprocessor/Master function - DSP only).
    /// </summary>
    public enum CommonParameter : byte
    {
        /// <summary>
        /// Main delay for driver alignment
        /// </summary>
        [Description("Main delay")]
        [Obsolete("Not available on new firmware versions")]
        MainDelay = 0xC0,

        /// <summary>
        /// Sound valocity
        /// </summary>
        [Description("Sound speed")]
        SoundSpeed,

        /// <summary>
        /// The channel source (0 Stereo, 1 Ch1, 2 Ch2, 3 MonoMix)
        /// </summary>
        [Description("Channel source")]
        ChannelSource,

        /// <summary>
        /// The AES3 input gain (-INF .. +36) [dB]   
        /// </summary>
        [Description("AES3 gain")]
        AES3Gain,

        /// <summary>
        /// The AES3 no link behaviour (0 Mute, 2 Analog)
        /// </summary>
        [Description("AES3 no-link behaviour")]
        AES3NoLinkBehaviour,

        /// <summary>
        /// The miscellaneous flags
        /// </summary>
        [Description("Miscellaneous flags")]
        MiscellaneousFlags
    }
}
