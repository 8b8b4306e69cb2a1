using DalroVio.Audio.Common.Components;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Specify a signal processing entity which receives one or more signal sources in input.
    /// </summary>
    public interface ISignalInput : ISignalLinkable, ISignalTermination, IBlock, ISupportGlobalIndex
    {
        /// <summary>
        /// Builds the block once (the signal processing block that owns it initializes it).
        /// </summary>
        void Initialize();

        #region ISignalInput.Metering

        /// <summary>
        /// Get a meter that measure volts peak over the output bus. 
        /// </summary>
        Meter VPeak { get; set; }
        /// <summary>
        /// Get a meter that measure volts rms over the output bus. 
        /// </summary>
        Meter VRms { get; set; }

        #endregion ISignalInput.Metering
    }
}
