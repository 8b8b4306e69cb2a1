using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// removable-device support live impedance
    /// </summary>
    public interface ISupportLiveImpedance
    {
        /// <summary>
        /// Load to measure the impedance
        /// in  ideal audio case the impedance should be constant at the nominal value
        /// <value>The load to measure the impedance.</value>
        /// </summary>
        IRemoteComponent LoadZAvg { get; }

        /// <summary>
        /// event to notify Application with new Live Impedance Data
        /// </summary>
        event EventHandler<LiveImpedanceEventArgs> LiveImpedanceDataAvailable;
    }
}
