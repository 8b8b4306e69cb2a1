namespace DalroVio.Entities
{
    /// <summary>
    /// Capability marker on an entity model: the device has damping control on its outputs.
    /// </summary>
    public interface ISupportDampingControl
    {
    }
}
