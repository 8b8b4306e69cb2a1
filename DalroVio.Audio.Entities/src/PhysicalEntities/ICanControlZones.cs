/*
 * Has the same shape as ICanControlSubZones but for IZone: the adds return a bool, removing and
 * clearing return nothing, and ControlledZones is observable but read-only.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Zones;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface ICanControlZones
  {
    bool CanControlZone(IZone zone);

    bool AddControlledZone(IZone zone);
    bool AddControlledZone(IEnumerable<IZone> zones);
    void ClearControlledZones();
    void RemoveControlledZone(IZone zone);
    IReadOnlyObservableList<IZone> ControlledZones { get; }
  }
}
