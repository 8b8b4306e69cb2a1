using System;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Bits of the 32-bit alarm word of a channel status block.
    /// </summary>
    [Flags]
    public enum GenericAlarmChannelStatusMask : uint
    {
        ClipLevelFault = 1 << 0,
        VRailFault = 1 << 1,
        OverTemp = 1 << 2,
        SOAThermalProtectionActive = 1 << 3
    }
}
