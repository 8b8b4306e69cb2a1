namespace DalroVio.Events.Interfaces
{
    /// <summary>
    /// A monitored object whose events are reported as coming from another object.
    /// </summary>
    public interface IDelegateEventSource
    {
        object DelegateTarget { get; }
    }
}
