/*
 * Handler signature for the model-added event, taking EntityModelAddedEventArgs.
 */
namespace DalroVio.Entities
{
  public delegate void EntityModelAddedEventHandler(object sender, EntityModelAddedEventArgs args);
}
