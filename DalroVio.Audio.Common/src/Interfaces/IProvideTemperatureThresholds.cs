/*
 * Read-only low, warning and alarm temperature thresholds, as doubles.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideTemperatureThresholds
    {
        double TemperatureWarningThreshold { get; }
        double TemperatureLowThreshold { get; }
        double TemperatureAlarmThreshold { get; }
    }
}
