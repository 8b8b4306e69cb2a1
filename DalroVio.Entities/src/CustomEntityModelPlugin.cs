/*
 * Abstract plugin base that only passes its host to BaseEntityModelPlugin and adds no members of
 * its own.
 */
using DalroVio.Entities.Interfaces;

namespace DalroVio.Entities
{
  public abstract class CustomEntityModelPlugin : BaseEntityModelPlugin
  {
    protected CustomEntityModelPlugin(IEntityModelPluginHost host)
      : base(host)
    {
    }
  }
}
