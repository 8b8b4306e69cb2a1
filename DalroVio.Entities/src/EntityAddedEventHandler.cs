/*
 * Handler signature for entity-added events raised by an entity container.
 */
namespace DalroVio.Entities
{
  public delegate void EntityAddedEventHandler(IEntityContainer sender, EntityAddedEventArgs args);
}
