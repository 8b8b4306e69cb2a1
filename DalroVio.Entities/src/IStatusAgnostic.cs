namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a container whose components always take the device values: they are left out of the
    /// desynchronization check after link-up.
    /// </summary>
    public interface IStatusAgnostic
    {
    }
}
