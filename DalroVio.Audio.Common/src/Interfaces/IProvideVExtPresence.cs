/*
 * Exposes VExt presence as a remote boolean component.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideVExtPresence
    {
        RemoteComponent<bool> VExtPresence { get; }
    }
}
