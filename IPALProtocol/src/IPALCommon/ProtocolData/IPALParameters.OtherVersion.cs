using System;

namespace IPALCommon.ProtocolData
{
    /// <summary>
    /// Enum parameters
    /// </summary>
    public sealed class IPALParameters
    {
        /// <summary>
        /// Enum ChannelModeType (0x005e)
        /// </summary>
        [Flags]
        public enum ChannelModeType
        {            
            /// <summary>
            /// Flags enum: Stereo is the OR of the three single bits (0x1 | 0x2 | 0x4 = 0x7), so a
            /// test like HasFlag(Mono) is also true for Stereo.
            /// </summary>
            Null = 0x0,
            Mono = 0x1,
            BridgeInA = 0x2,
            BridgeInB = 0x4,
            Stereo = Mono | BridgeInA| BridgeInB 
        }

        /// <summary>
        /// Enum ChannelReversedType (0x005f)
        /// </summary>
        public enum ChannelReversedType
        {
            Normal = 0x0,
            Reversed = 0x1
        }

        /// <summary>
        /// Enum ParametricFilterType (0x0064)
        /// </summary>
        public enum ParametricFilterType
        {
            /// <summary>
            /// Zero is reserved for NotValid, so a default or all-zero reading never maps to a real
            /// filter shape.
            /// </summary>
            NotValid = 0x0,
            BandPass = 0x1,
            LowShelf = 0x2,
            HighShelf = 0x3,
            Notch = 0x4,
        }

        /// <summary>
        /// Enum CrossOverFilterType (0x0070)
        /// </summary>
        public enum CrossOverFilterType
        {
            /// <summary>
            /// Linkwitz_Riley is zero, so an unset value reads as that alignment.
            /// </summary>
            Linkwitz_Riley = 0x0,
            Bessel = 0x1,
            Butterworth = 0x2
        }

        /// <summary>
        /// Enum EnableDisableType (0x0095,0x0096,0x0098, 0x0081,0x0082,0x0057,0x0059,0x005d)
        /// </summary>
        public enum EnableDisableType
        {
            Disabled = 0x0,
            Enabled = 0x1
        }

        /// <summary>
        /// Enum DefaultElementStatus(0x09b, 0x09c, 0x09d) 
        /// </summary>
        public enum DefaultElementStatus
        {
            /// <summary>
            /// These values start at 0x0009 and not at zero, so a default(DefaultElementStatus)
            /// matches none of the named members.
            /// </summary>
            Fault = 0x0009,
            Warning = 0x000a,
            None = 0x000b
        }


    }
}
