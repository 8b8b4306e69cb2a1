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
    XSeries = 3
}
