/*
 * A selector entity aware of EventTriggerStatus, EventHandlerStatus and KnobStatus; the generic
 * form adds a read-only, typed Positions list whose items also report IsPatched.
 */
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface ISelectorEntity : IPhysicalEntity, IInstSysStatusAware<EventTriggerStatus>, IInstSysStatusAware<EventHandlerStatus>, IInstSysStatusAware<KnobStatus>
  {
    bool IsPatched { get; }
  }

  public interface ISelectorEntity<T> : ISelectorEntity where T : ISelectorPosition
  {
    IReadOnlyList<T> Positions { get; }
  }
}
