using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for all the implementers to provide a reference for the object used to subscribe for the input signal level property.
    /// </summary>
    public interface IProvideInputMeterWrapper {
        /// <summary>
        /// <see cref="IRemoteComponent{Double}"/> containing the input meter value.
        /// </summary>
        IRemoteComponent<double> InputMeter { get; }

        /// <summary>
        /// This method is used by the interaction code through reflection to set the InputMeter. The notification for newly created meter component wrapper is done there.
        /// </summary>
        /// <param name="wrapper">The newly created <see cref="MeterComponentWrapper"/> containing the input meter values and the related AudioChannelsComponent.</param>
        void CompleteInputMeterWrapper(MeterComponentWrapper wrapper);
    }
}
