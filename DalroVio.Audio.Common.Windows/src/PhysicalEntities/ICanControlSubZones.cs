/*
 * Contract for entities that control sub-zones. It exposes a read-only observable list of the
 * controlled sub-zones, a check for whether a sub-zone can be controlled, and add, remove and
 * clear calls, with the add overloads returning a flag.
 */
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Collections.ObjectModel;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.PhysicalEntities
{
    public interface ICanControlSubZones
    {
        IReadOnlyObservableList<ISubZone> ControlledSubZones { get; }

        bool CanControlSubZone(ISubZone subZone);

        bool AddControlledSubZone(ISubZone subZone);
        bool AddControlledSubZone(IEnumerable<ISubZone> subZones);
        void RemoveControlledSubZone(ISubZone subZone);
        void ClearControlledSubZones();
    }
}
