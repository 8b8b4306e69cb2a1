
/*
 * Declares the operation-unhandled handler, whose sender is typed as RemoteableEntity.
 */
namespace DalroVio.Entities;

public delegate void OperationUnhandledEventHandler(RemoteableEntity sender, OperationUnhandledEventArgs args);
