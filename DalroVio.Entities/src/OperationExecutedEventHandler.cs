
/*
 * Declares the operation-executed handler, whose sender is typed as RemoteableEntity.
 */
namespace DalroVio.Entities;

public delegate void OperationExecutedEventHandler(RemoteableEntity sender, OperationExecutedEventArgs args);
