using System;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Bits of the 32-bit device-wide alarm word of the generic status block.
    /// </summary>
    [Flags]
    public enum GenericAlarmStatusMask : uint
    {
        ErrMainsVoltage = 1 << 0,
        ErrTempTransformer = 1 << 1,
        ErrFan = 1 << 2,
        ErrOverTempHs = 1 << 3
    }
}
