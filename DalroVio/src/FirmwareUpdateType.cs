namespace DalroVio;

/// <summary>
/// Enumeration of the firmware update modes
/// </summary>
public enum FirmwareUpdateType
{
    /// <summary>
    /// Values are explicit, so reordering members does not change them.
    /// </summary>
    Standard = 0,
    QuattroNoDsp = 1,
    Quattro = 2,
    XSeries = 3,
    PartitionFlexa = 4,
    FileFlexa = 5,
    Dual = 6,
    CS_DUAL_APP = 7,
    Self = 8,
    OnlyHttp = 9,
    UdpXPort = 10,
    IPAL = 11,
    Generic = 12
}
