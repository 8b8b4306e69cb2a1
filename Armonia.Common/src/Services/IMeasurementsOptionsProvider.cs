namespace Armonia.Common.Services
{
    /// <summary>
    /// Where and how the measurement log is written: the folder, whether logging is on, the sampling
    /// time and the size above which the measurement files are compressed.
    /// </summary>
    public interface IMeasurementsOptionsProvider
    {
        string MeasurementDirectory { get; }
        bool IsMeasurementLoggingActive { get; set; }
        int MeasurementLoggingSamplingTime { get; set; }
        int MeasuresCompressionThreshold { get; }
    }
}
