namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Exposes which line of a grouped processing block is currently selected.
    /// </summary>
    public interface ISignalProcessingLineGroupBlockViewModel
    {
        /// <summary>
        /// get/set signal processing selected line.
        /// </summary>
        int SelectedLine { get; set; }
    }
}
