/*
 * Handler signature for entity-removed events raised by an entity container.
 */
namespace DalroVio.Entities
{
  public delegate void EntityRemovedEventHandler(IEntityContainer sender, EntityRemovedEventArgs args);
}
