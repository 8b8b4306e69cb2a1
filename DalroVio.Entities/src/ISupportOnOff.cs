/*
 * Declares a contract pairing a RemoteableComponent<bool> on-state with a CanOnOff boolean.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities
{
    public interface ISupportOnOff
    {
        RemoteableComponent<bool> IsTurnedOn { get; }
        bool CanOnOff { get; }
    }
}
