namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// Provides the contracts needed for <see cref="IZone"/>, <see cref="Controls.MasterZone"/> and <see cref="SubZones.ISubZone"/> for amplifiers misconfiguration.
    /// </summary>
    public interface ICanGoOutOfFlows : IZoneable {
        /// <summary>
        /// Determines wether the <see cref="ICanGoOutOfFlows"/> should raise its <see cref=" INotifyPropertyChanged.PropertyChanged"/> event for wrong configuration of the zones/sub-zones or the master zone and the defined flows.
        /// </summary>
        /// <returns>True or false, wether the <see cref=" INotifyPropertyChanged.PropertyChanged"/> event should be raised.</returns>
        bool ShouldNotifyOutOfFlows();
    }
}
