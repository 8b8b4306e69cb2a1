/*
 * Exposes headroom as a remote double component.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideHeadroom
    {
        RemoteComponent<double> Headroom { get; }
    }
}
