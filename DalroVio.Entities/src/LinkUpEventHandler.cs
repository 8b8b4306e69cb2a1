
/*
 * Declares the handler signature for link-up events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void LinkUpEventHandler(object sender, LinkUpEventArgs args);
