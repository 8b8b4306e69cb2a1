/*
 * Exposes mains voltage and mains current as remote double components.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMains
    {
        RemoteComponent<double> MainsVoltage{ get; }

        RemoteComponent<double> MainsCurrent { get; }
    }
}
