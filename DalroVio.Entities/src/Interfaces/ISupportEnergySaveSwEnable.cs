namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability marker on an entity model: energy save can be enabled by software.
    /// </summary>
    public interface ISupportEnergySaveSwEnable
    {
    }
}
