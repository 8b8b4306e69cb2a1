/*
 * Contract for entities that control zones. It exposes a read-only observable list of the
 * controlled zones, a check for whether a zone can be controlled, and add, remove and clear calls,
 * with the add overloads returning a flag.
 */
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.PhysicalEntities
{
    public interface ICanControlZones
    {
        IReadOnlyObservableList<IZone> ControlledZones { get; }

        bool CanControlZone(IZone zone);

        bool AddControlledZone(IZone zone);
        bool AddControlledZone(IEnumerable<IZone> zones);
        void RemoveControlledZone(IZone zone);
        void ClearControlledZones();
    }
}
