
/*
 * Declares the handler signature for link-state-changed events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void LinkStateChangedEventHandler(object sender, LinkStateChangedEventArgs args);
