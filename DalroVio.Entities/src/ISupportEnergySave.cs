namespace DalroVio.Entities
{
    /// <summary>
    /// Capability marker on an entity model: the device has an energy save mode.
    /// </summary>
    public interface ISupportEnergySave
    {
    }
}
