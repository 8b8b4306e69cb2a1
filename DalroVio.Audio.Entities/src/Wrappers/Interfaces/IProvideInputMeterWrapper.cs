/*
 * Exposes a remote double-valued input meter and a method that is handed a MeterComponentWrapper
 * to complete.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces
{
    public interface IProvideInputMeterWrapper
    {
        IRemoteComponent<double> InputMeter { get; }

        void CompleteInputMeterWrapper(MeterComponentWrapper wrapper);
    }
}
