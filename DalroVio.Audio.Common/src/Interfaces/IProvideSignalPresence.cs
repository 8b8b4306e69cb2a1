/*
 * Exposes signal presence as a remote boolean component.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideSignalPresence
    {
        RemoteComponent<bool> SignalPresence { get; }
    }
}
