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
        Verso = 32,

        // Named by Armonia.UI.ViewModels's system-mode manager (a vehicle server, a CCAV device that deploys with the server, a WMCP);
        // no source gives their bits: the next free bits, in the order the callers first meet them.
        Vehicle = 64,
        CCAV = 128,
        WMCP = 256,

        // The name Armonia's system-mode manager gives to Server (the PC that serves the installation system).
        ServerPc = Server
    }
}
