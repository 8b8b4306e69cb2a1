namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability marker on an entity model: the device has a display mode setting.
    /// </summary>
    public interface ISupportDisplayMode
    {
    }
}
