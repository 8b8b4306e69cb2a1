namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// What Smaart does on its own after a delay search: stop, start the measurement (DAPI's
    /// API_AUTO_MEAS) or accept the delay found.
    /// </summary>
    public enum API_AUTO
    {
        MeasStop = 1,
        MeasStart = 2,
        Auto = 4,
        API_AUTO_MEAS = MeasStart,
    }
}
