namespace DalroVio.Windows.Data
{
    /// <summary>
    /// A view model that a window interaction (an overlay, a detail popup) reads its starting value
    /// from: <see cref="SrcData"/> is the item's own value, <see cref="DstData"/> the value the
    /// interaction works on; opening the interaction copies the first into the second.
    /// </summary>
    public interface IProvideWindowsInteraction<T>
    {
        /// <summary>
        /// The value the item provides.
        /// </summary>
        T SrcData { get; }

        /// <summary>
        /// The value the interaction shows and edits.
        /// </summary>
        T DstData { get; set; }
    }
}
