using System;

namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Dante values a GetDanteInfoCommand asks for; each flag stands for one group of reply keys.
    /// The Current* and *Version names are the same flags under the names the operation reads.
    /// </summary>
    [Flags]
    public enum DanteParams
    {
        None = 0,
        Model = 1 << 0,
        Name = 1 << 1,
        Version = 1 << 2,
        AudinatePowAmpVersion = 1 << 3,
        NumRx = 1 << 4,
        NumTx = 1 << 5,
        PortAvailable = 1 << 6,
        PortCurrent = 1 << 7,
        SrAvailable = 1 << 8,
        SrCurrent = 1 << 9,
        Aes67Current = 1 << 10,
        LatencyCurrent = 1 << 11,
        DisableTx = 1 << 12,
        Tapping = 1 << 13,
        Ptp = 1 << 14,
        PtpSlaveOnly = 1 << 15,
        TxLabel = 1 << 16,

        AudinateVersion = Version,
        GarsalinVersion = AudinatePowAmpVersion,
        CurrentPort = PortCurrent,
        CurrentSampleRate = SrCurrent,
        CurrentAes67 = Aes67Current,
        CurrentLatency = LatencyCurrent,
        SupportedPortConfigs = PortAvailable,
        CurrentPortConfig = PortCurrent,

        All = (1 << 17) - 1,
        Network = 1 << 17,
        Status = 1 << 18,
        NAME = Name,

        // The names DalroVio.Audio.Models.Flexa.ViewModels's Dante screens use for the same groups.
        SampleRate = SrCurrent,
        Latency = LatencyCurrent,
        ConnectMode = PortCurrent,
        DeviceName = Name,
        Aes67Enable = Aes67Current,
        TxDisable = DisableTx,
        Port = PortCurrent,
        DanteIp = Network,
        Management0 = Network,
        Management1 = Network
    }
}
