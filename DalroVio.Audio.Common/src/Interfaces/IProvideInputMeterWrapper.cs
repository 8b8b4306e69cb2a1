/*
 * Exposes a remote input meter value and a method that completes a given meter wrapper.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideInputMeterWrapper {
        IRemoteComponent<double> InputMeter { get; }
        void CompleteInputMeterWrapper(MeterComponentWrapper wrapper);
    }
}
