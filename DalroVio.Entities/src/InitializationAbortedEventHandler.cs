
/*
 * Declares the handler signature for initialization-aborted events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void InitializationAbortedEventHandler(object sender, InitializationAbortedEventArgs args);
