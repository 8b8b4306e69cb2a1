namespace DalroVio.Audio.Common.GPI
{
    /// <summary>
    /// Members of this interface expose the number of GPIs they support
    /// </summary>
    public interface ISupportGpi
    {
        /// <summary>
        /// Gets the number of GPIs
        /// </summary>
        int NumberOfGpi { get; }
    }
}
