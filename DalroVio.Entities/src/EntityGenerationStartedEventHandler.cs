/*
 * Handler signature for started entity generation, with the generator as sender.
 */
namespace DalroVio.Entities
{
  public delegate void EntityGenerationStartedEventHandler(IEntityGenerator sender, EntityGenerationStartedEventArgs args);
}
