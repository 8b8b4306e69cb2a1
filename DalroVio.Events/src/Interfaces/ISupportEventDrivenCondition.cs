using System;

namespace DalroVio.Events.Interfaces
{
    /// <summary>
    /// A source that raises its own events, which event-driven conditions follow.
    /// </summary>
    public interface ISupportEventDrivenCondition
    {
        event EventHandler<GarsalinEvent> RaiseEvent;
    }
}
