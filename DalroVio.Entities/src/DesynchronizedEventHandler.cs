/*
 * Handler signature for the desynchronized event, raised by a RemoteableEntity.
 */
namespace DalroVio.Entities
{
  public delegate void DesynchronizedEventHandler(RemoteableEntity sender, DesynchronizedEventArgs args);
}
