/*
 * Handler signature for the model-removed event, taking EntityModelRemovedEventArgs.
 */
namespace DalroVio.Entities
{
  public delegate void EntityModelRemovedEventHandler(object sender, EntityModelRemovedEventArgs args);
}
