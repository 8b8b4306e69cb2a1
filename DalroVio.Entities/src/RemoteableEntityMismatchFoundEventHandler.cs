
/*
 * Declares the mismatch-found handler, whose sender is typed as RemoteableEntity.
 */
namespace DalroVio.Entities;

public delegate void RemoteableEntityMismatchFoundEventHandler(RemoteableEntity sender, RemoteableEntityMismatchFoundEventArgs args);
