/*
 * Handler signature for aborted entity generation, with the generator as sender.
 */
namespace DalroVio.Entities
{
  public delegate void EntityGenerationAbortedEventHandler(IEntityGenerator sender, EntityGenerationAbortedEventArgs args);
}
