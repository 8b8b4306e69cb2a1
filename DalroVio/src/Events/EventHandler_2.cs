namespace DalroVio.Events;

/// <summary>
/// Represents the method that handles a standard event raised by delegate if decided to do so
/// </summary>
/// <param name="sender">The entity invoking this event.</param>
/// <param name="eventArgs">The event data.</param>
public delegate void EventHandler<in TSender, in TEventArgs>(TSender sender, TEventArgs eventArgs);
