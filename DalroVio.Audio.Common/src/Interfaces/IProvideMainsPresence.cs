/*
 * Exposes mains presence as a remote flag, plus a CanMains flag.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMainsPresence
    {
        RemoteComponent<bool> MainsPresence { get; }
        bool CanMains { get; }
    }
}
