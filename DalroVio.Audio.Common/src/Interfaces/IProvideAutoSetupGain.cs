/*
 * Exposes the auto-setup gain as a remote double component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideAutoSetupGain
    {
        IRemoteComponent<double> AutoSetupGain { get; }
    }
}
