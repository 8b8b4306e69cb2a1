/*
 * A selector position tied to one settable source and a read-only observable list of zones. The
 * list is edited through the add, remove and clear methods, which, unlike those of
 * ICanControlZones, return nothing.
 */
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Zones;
using DalroVio.Collections.ObjectModel;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface ISourceSelectorPosition : ISelectorPosition
  {
    IReadOnlyObservableList<IZone> AssociatedZones { get; }
    ISourceEntity AssociatedSource { get; set; }
    void AddAssociatedZone(IZone zone);
    void AddAssociatedZones(IEnumerable<IZone> zones);
    void ClearAssociatedZones();
    void RemoveAssociatedZone(IZone zone);
  }
}
