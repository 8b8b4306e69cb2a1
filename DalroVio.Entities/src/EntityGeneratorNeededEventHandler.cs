/*
 * Handler signature for generator requests, with the querier as the sender.
 */
namespace DalroVio.Entities
{
  public delegate void EntityGeneratorNeededEventHandler(IEntityGeneratorQuerier sender, EntityGeneratorNeededEventArgs args);
}
