
/*
 * Declares the operation-rejected handler, whose sender is typed as RemoteableEntity.
 */
namespace DalroVio.Entities;

public delegate void OperationRejectedEventHandler(RemoteableEntity sender, OperationRejectedEventArgs args);
