/*
 * An object with an identifier, whose gain is a remoteable double component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ISupportGain : IProvideId
    {
        IRemoteableComponent<double> Gain { get; }
    }
}
