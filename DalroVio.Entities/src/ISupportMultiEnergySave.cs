namespace DalroVio.Entities
{
    /// <summary>
    /// Capability marker on an entity model: energy save is set per module (more than one module).
    /// </summary>
    public interface ISupportMultiEnergySave
    {
    }
}
