using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for all the implementers to provide a reference for the object used to subscribe for the output signal level property.
    /// </summary>
    public interface IProvideOutputMeterWrapper {
        /// <summary>
        /// <see cref="IRemoteComponent{Double}"/> containing the output meter value.
        /// </summary>
        IRemoteComponent<double> OutputMeter { get; }

        /// <summary>
        /// This method is used by the interaction code throug reflection to set the OutputMeter. The notification for newly created meter component wrapper is done there.
        /// </summary>
        /// <param name="wrapper">The newly created <see cref="MeterComponentWrapper"/> containing the output meter values and the related AudioChannelsComponent.</param>
        void CompleteOutputMeterWrapper(MeterComponentWrapper wrapper);
    }
}
