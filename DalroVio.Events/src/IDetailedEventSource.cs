namespace DalroVio.Events;

/// <summary>
/// An event source that adds details to the events it raises.
/// </summary>
public interface IDetailedEventSource
{
    string GetEventSourceDetails();
}
