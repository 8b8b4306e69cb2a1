
/*
 * Declares the handler signature for link-down events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void LinkDownEventHandler(object sender, LinkDownEventArgs args);
