
/*
 * Declares the handler signature for realign-failed events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void RealignFailedEventHandler(object sender, RealignFailedEventArgs args);
