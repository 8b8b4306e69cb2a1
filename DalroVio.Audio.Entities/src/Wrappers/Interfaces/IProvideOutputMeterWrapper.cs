/*
 * Exposes a remote double-valued output meter and a method that is handed a MeterComponentWrapper
 * to complete.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces
{
    public interface IProvideOutputMeterWrapper
    {
        IRemoteComponent<double> OutputMeter { get; }

        void CompleteOutputMeterWrapper(MeterComponentWrapper wrapper);
    }
}
