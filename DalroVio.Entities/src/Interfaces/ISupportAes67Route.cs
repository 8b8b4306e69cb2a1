namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability of an entity model: AES67 outputs that can be routed.
    /// </summary>
    public interface ISupportAes67Route
    {
        int NumberOfAes67Outs { get; }
    }
}
