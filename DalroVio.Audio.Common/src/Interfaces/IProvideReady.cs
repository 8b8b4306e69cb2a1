/*
 * Exposes readiness as a remote boolean component.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideReady
    {
        RemoteComponent<bool> Ready { get; }
    }
}
