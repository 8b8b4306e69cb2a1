/*
 * Adds to the temperature thresholds a remote temperature reading, a remote percentage, a
 * protection flag and a temperature state.
 */
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideTemperature : IProvideTemperatureThresholds
    {
        RemoteComponent<double> Temperature { get; }
        RemoteComponent<int> TemperaturePercentage { get; }
        bool TempProtection { get; }
        Interfaces.TemperatureState TempState { get; }
    }
}
