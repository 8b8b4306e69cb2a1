
/*
 * Declares the operation-ignored handler, whose sender is typed as RemoteableEntity.
 */
namespace DalroVio.Entities;

public delegate void OperationIgnoredEventHandler(RemoteableEntity sender, OperationIgnoredEventArgs args);
