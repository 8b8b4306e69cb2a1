namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability marker on an entity model: the device latency is set the K way.
    /// </summary>
    public interface ISupportLatencyKStyle
    {
    }
}
