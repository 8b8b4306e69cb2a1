
/*
 * Declares the handler signature for realign-aborted events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void RealignAbortedEventHandler(object sender, RealignAbortedEventArgs args);
