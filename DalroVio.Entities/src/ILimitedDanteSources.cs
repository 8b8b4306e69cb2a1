namespace DalroVio.Entities
{
    public interface ILimitedDanteSources : ISupportDanteSource
    {
        /// <summary>
        /// Number of Dante sources this device can actually use.
        /// </summary>
        int DanteAvailableSources { get; }
    }
}
