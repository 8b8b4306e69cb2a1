/*
 * Tracks which sub-zones an entity controls. The list is read-only to callers, so they make
 * changes through the add, remove and clear methods. CanControlSubZone serves as the check, and
 * the batch add returns one bool for the whole set.
 */
using System.Collections.Generic;
using DalroVio.Audio.Entities.Zones.SubZones;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface ICanControlSubZones
  {
    bool CanControlSubZone(ISubZone subZone);

    bool AddControlledSubZone(ISubZone subZone);
    bool AddControlledSubZone(IEnumerable<ISubZone> subZones);
    void ClearControlledSubZones();
    void RemoveControlledSubZone(ISubZone subZone);
    IReadOnlyObservableList<ISubZone> ControlledSubZones { get; }
  }
}
