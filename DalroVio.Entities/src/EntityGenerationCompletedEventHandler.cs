/*
 * Handler signature for completed entity generation, with the generator as sender.
 */
namespace DalroVio.Entities
{
  public delegate void EntityGenerationCompletedEventHandler(IEntityGenerator sender, EntityGenerationCompletedEventArgs args);
}
