/*
 * Defines a physical entity with a settable AssignedGpi and a Reset method;
 * IProvidePhysicalEntityId is split out so that other types can expose the uint id on its own.
 */
using DalroVio.Audio.Entities.GPI;
using DalroVio.Entities;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface IPhysicalEntity: IEntity, IProvideName, ISupportEventDrivenCondition, IProvideEventSourceType, IProvidePhysicalEntityId
  {
    IGpi AssignedGpi { get; set; }

    void Reset();
  }

  public interface IProvidePhysicalEntityId
  {
    uint PhysicalEntityId { get; }
  }
}
