/*
 * Exposes voltage and current meter readings as remote double components.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMeters
    {
        IRemoteComponent<double> VoltageMeter { get; }
        IRemoteComponent<double> CurrentMeter { get; }
    }
}
