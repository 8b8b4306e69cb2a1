
/*
 * Declares the handler signature for realign-started events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void RealignStartedEventHandler(object sender, RealignStartedEventArgs args);
