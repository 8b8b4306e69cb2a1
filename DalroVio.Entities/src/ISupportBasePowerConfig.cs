/*
 * Exposes minimum and maximum mains voltage thresholds as read-only doubles.
 */
namespace DalroVio.Entities;

public interface ISupportBasePowerConfig
{
    public double MainsVoltageMinThreshold { get; }
    public double MainsVoltageMaxThreshold { get; }
}
