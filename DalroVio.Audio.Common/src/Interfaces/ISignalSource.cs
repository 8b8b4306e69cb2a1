using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Specify an entity which represent a generic signal source.
    /// </summary>
    public interface ISignalSource : IBlock, ISupportGlobalIndex
    {
        /// <summary>
        /// Id root number of the relative source: is the sign of hardware slot order.
        /// </summary>
        int AbsoluteId { get; set; }
        /// <summary>
        /// each source has an absolute offset in channel sources group, 1st 0, 2nd (4 ch) 4, 3rd (4 ch) 8 etc.
        /// </summary>
        int Offset { get; }
        /// <summary>
        /// Gets/Sets the group containing this signal source.
        /// </summary>
        ISignalSourceGroup SignalSourceGroup { get; set; }
        /// <summary>
        /// Get the slot remote component that represent the signal presence state.
        /// </summary>
        IRemoteComponent<bool> SignalPresence { get; }
        /// <summary>
        /// Get the slot remote component that represent the signal clip state.
        /// </summary>
        IRemoteComponent<bool> SignalClip { get; }

        #region Metering

        /// <summary>
        /// Get a meter that measure volts peak over the output bus.
        /// </summary>
        Meter VPeak { get; }
        /// <summary>
        /// Get a meter that measure volts rms over the output bus.
        /// </summary>
        Meter VRms { get; }

        #endregion Metering
    }
}
