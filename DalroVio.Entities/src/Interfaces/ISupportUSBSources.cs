namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability of an entity model: USB input sources.
    /// </summary>
    public interface ISupportUSBSources
    {
        int NumberOfUSBSources { get; }
    }
}
