using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Utilities;

namespace DalroVio.Audio.Entities.InstallSys
{
	/// <summary>
	/// Keeps the installation-system numbers unique among the entities of the entity system in use:
	/// physical control ids, zone ids, zone global numbers and sub-zone ids. A wanted value is kept when
	/// it is not 0 and no entity holds it; otherwise the lowest free value from 1 is given.
	/// The entity families of the program's versions each name the value alike (PhysicalEntityId,
	/// ZoneId, ZoneGlobalNumber, SubZones[].SubZoneId) under their own interfaces, so it is read by name.
	/// </summary>
	public static class InstSysUniqueIdHelper
	{
		public static uint EnsureUniquePhysicalControlId(uint id) => EnsureUnique(id, ValuesOf(Entities(), "PhysicalEntityId"));

		public static uint EnsureUniqueZoneId(uint id) => EnsureUnique(id, ValuesOf(Entities(), "ZoneId"));

		public static uint EnsureUniqueZoneNumber(uint number) => EnsureUnique(number, ValuesOf(Entities(), "ZoneGlobalNumber"));

		public static uint EnsureUniqueSubZoneId(uint id)
		{
			var subZones = Entities().SelectMany(x => x.GetType().GetProperty("SubZones")?.GetValue(x) is IEnumerable list ? list.Cast<object>() : Enumerable.Empty<object>());
			return EnsureUnique(id, ValuesOf(subZones, "SubZoneId"));
		}

		private static IEnumerable<IEntity> Entities() => PIoC.Get<IEntitySystemProvider>()?.EntitySystem?.Entities ?? Enumerable.Empty<IEntity>();

		private static HashSet<uint> ValuesOf(IEnumerable<object> items, string propertyName)
		{
			var values = new HashSet<uint>();
			foreach (var item in items.Where(x => x != null))
			{
				if (item.GetType().GetProperty(propertyName)?.GetValue(item) is uint value)
					values.Add(value);
			}
			return values;
		}

		private static uint EnsureUnique(uint wanted, HashSet<uint> used)
		{
			if (wanted != 0 && !used.Contains(wanted))
				return wanted;

			uint candidate = 1;
			while (used.Contains(candidate))
				candidate++;
			return candidate;
		}
	}
}
