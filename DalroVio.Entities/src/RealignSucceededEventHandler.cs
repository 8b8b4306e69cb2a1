
/*
 * Declares the handler signature for realign-succeeded events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void RealignSucceededEventHandler(object sender, RealignSucceededEventArgs args);
