namespace DalroVio.Entities.Components
{
    /// <summary>
    /// Marks a remoteable component that is never reported as desynchronized on link-up.
    /// </summary>
    public interface ISkipDesync
    {
    }
}
