
/*
 * Declares the handler signature for initialization-failed events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void InitializationFailedEventHandler(object sender, InitializationFailedEventArgs args);
