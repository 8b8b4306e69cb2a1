using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// The load impedance a channel measures. Once the channel has learnt its reference impedance, the
    /// value is announced again so that what compares it with the reference (the out-of-range alarm)
    /// evaluates the last reading against the new reference.
    /// </summary>
    public sealed class LoadImpedance : RemoteComponent<double>
    {
        public LoadImpedance(IComponentContainer container, IStateDetails<double> stateDetails)
            : base(container, stateDetails, nameof(AdauBasedChannel.LoadImpedance))
        {
        }

        /// <summary>
        /// Raises the remote state change with the current reading, whether or not it changed.
        /// </summary>
        public void ForceNotifyRemoteStateChanged()
        {
            OnPropertyChanged(nameof(RemoteState), RemoteState, RemoteState);
        }
    }
}
