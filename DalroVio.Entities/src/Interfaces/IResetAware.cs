namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Marker on an entity that is aware of a device reset.
    /// </summary>
    public interface IResetAware
    {
    }
}
