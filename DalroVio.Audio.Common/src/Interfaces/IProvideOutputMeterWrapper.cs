/*
 * Pairs a remote double-valued output meter with a method that completes a given meter wrapper.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideOutputMeterWrapper
    {
        IRemoteComponent<double> OutputMeter { get; }

        void CompleteOutputMeterWrapper(MeterComponentWrapper wrapper);
    }
}
