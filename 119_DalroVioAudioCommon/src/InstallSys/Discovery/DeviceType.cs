using System;

namespace DalroVio.Audio.Common.InstallSys.Discovery
{
    /// <summary>
    /// These are flags, so one value can combine several device types, as in Amplifier | Server.
    /// </summary>
    [Flags]
    public enum DeviceType
    {
        Undefined = 0,
        Amplifier = 1,
        WallMount = 2,
        Server = 4,
        Fallback = 8,
        Node = 16,
        Verso = 32
    }
}
