namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a device entity whose load impedance may be monitored (the K amplifiers of 035 declare
    /// it); no caller reads a member of it.
    /// </summary>
    public interface ISupportImpedanceMonitor
    {
    }
}
