namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a device entity whose readings (meters, voltages, temperatures) may be monitored over
    /// time. The K amplifiers (035), the DSP4 (094) and the IPAL (015) declare it; no caller reads a
    /// member of it.
    /// </summary>
    public interface IMonitorable
    {
    }
}
