using DalroVio.Events.Enums;

namespace DalroVio.Events.Interfaces
{
    /// <summary>
    /// An event source that tells which kind of source it is.
    /// </summary>
    public interface IProvideEventSourceType
    {
        EventType EventType { get; }
    }
}
