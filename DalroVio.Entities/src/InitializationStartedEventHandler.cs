
/*
 * Declares the handler signature for initialization-started events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void InitializationStartedEventHandler(object sender, InitializationStartedEventArgs args);
