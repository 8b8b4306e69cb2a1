namespace DalroVio.Events.Interfaces
{
    /// <summary>
    /// A monitored object that can ask for its events to be kept out of the active list and the
    /// registry.
    /// </summary>
    public interface ISoppressEvent
    {
        bool Suppress();
    }
}
