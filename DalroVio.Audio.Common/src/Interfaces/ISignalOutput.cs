using DalroVio.Audio.Common.Components;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Specify a signal processing entity which provide an audio signal in output bus.
    /// </summary>
    public interface ISignalOutput : ISignalLinkable, ISignalTermination, IBlock
    {
        /// <summary>
        /// Builds the block once (the signal processing block that owns it initializes it).
        /// </summary>
        void Initialize();

        #region ISignalOutput.Metering

        /// <summary>
        /// Get a meter that measure volts peak over the output bus. 
        /// </summary>
        Meter VPeak { get; set; }
        /// <summary>
        /// Get a meter that measure volts rms over the output bus. 
        /// </summary>
        Meter VRms { get; set; }
        /// <summary>
        /// Get a meter that measure amps peak over the output bus. 
        /// </summary>
        Meter IPeak { get; set; }
        /// <summary>
        /// Get a meter that measure amps rms over the output bus. 
        /// </summary>
        Meter IRms { get; set; }

        #endregion ISignalOutput.Metering
    }
}
