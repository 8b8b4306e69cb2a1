/*
 * Contract for objects that receive events routed by WeakEventManager.DeliverEvent, which holds
 * them only through weak references. Returning false for a delivered event makes DeliverEvent
 * throw InvalidOperationException.
 */
using System;
using System.Linq;

namespace DalroVio
{
	public interface IWeakEventListener
	{
		//
		// Summary:
		//     Receives events from the centralized event manager.
		//
		// Parameters:
		//   managerType:
		//     The type of the WeakEventManager calling this method.
		//
		//   sender:
		//     Object that originated the event.
		//
		//   e:
		//     Event data.
		//
		// Returns:
		//     true if the listener handled the event. It is considered an error by the
		//     WeakEventManager to register a listener for an event that the listener
		//     does not handle. Regardless, the method should return
		//     false if it receives an event that it does not recognize or handle.
		bool ReceiveWeakEvent( Type managerType, object sender, object e );
	}
}
