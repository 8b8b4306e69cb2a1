/*
 * Exposes the mains phases as a remote integer component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMainsPhases
    {
        IRemoteComponent<int> MainsPhases { get; }
    }
}
