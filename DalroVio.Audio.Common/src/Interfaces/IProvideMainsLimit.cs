/*
 * Exposes the mains current limit as a remoteable double component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMainsLimit
    {
        IRemoteableComponent<double> MainsCurrentLimit { get; }
    }
}
