
/*
 * Declares the handler signature for initialization-succeeded events with an object sender.
 */
namespace DalroVio.Entities;

public delegate void InitializationSucceededEventHandler(object sender, InitializationSucceededEventArgs args);
