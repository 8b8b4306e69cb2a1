namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability of an entity model: AES67 input sources.
    /// </summary>
    public interface ISupportAes67Source
    {
        int NumberOfAes67Sources { get; }
    }
}
