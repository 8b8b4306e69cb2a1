namespace DalroVio.Audio.Windows.Presets
{
    /// <summary>
    /// Gate for the whole preset management feature.
    /// </summary>
    public interface ISupportPresetManagement
    {
        /// <summary>
        /// Gets a value indicating whether this instance is preset management available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is preset management available; otherwise, <c>false</c>.
        /// </value>
        bool IsPresetManagementAvailable { get; }
    }
}
