namespace DalroVio.Entities
{
    /// <summary>
    /// Model with Dante sources.
    /// </summary>
    public interface ISupportDanteSource
    {
        int NumberOfDanteSources { get; }

        /// <summary>
        /// Network receive flows the device offers.
        /// </summary>
        int ReceiveFlows { get; }
    }
}
