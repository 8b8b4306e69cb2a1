namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contract needed for all the implementers to provide a way count.
    /// </summary>
    public interface IProvideWaysCount {
        /// <summary>
        /// The current way count of the amplifier. Depending on it some properties are defaulted to active-cross or monoway.
        /// </summary>
        int WayCount { get; }
    }
}
