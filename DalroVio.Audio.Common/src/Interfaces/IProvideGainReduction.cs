/*
 * Exposes gain reduction as a remote double component.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideGainReduction
    {
        RemoteComponent<double> GainReduction { get; }
    }
}
