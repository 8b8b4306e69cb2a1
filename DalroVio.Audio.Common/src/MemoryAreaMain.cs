using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Firmware;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Root of a device memory map. Fields added anywhere below it with a key are registered here,
	/// so areas can be found by Armonia key, and by start address and size.
	/// </summary>
	public class MemoryAreaMain : MemoryAreaDetailed, IStoreArmoniaKeyMap
	{
		private readonly Dictionary<string, MemoryAreaDetailed> m_KeyToArea = new Dictionary<string, MemoryAreaDetailed>();
		private readonly Dictionary<MemoryAreaDetailed, string> m_AreaToKey = new Dictionary<MemoryAreaDetailed, string>();
		private readonly Lazy<Dictionary<Tuple<uint, uint>, MemoryAreaDetailed>> m_AddressToArea;

		public MemoryAreaMain(uint startAddress, uint endAddress)
			: base(null, startAddress, endAddress)
		{
			m_AddressToArea = new Lazy<Dictionary<Tuple<uint, uint>, MemoryAreaDetailed>>(buildAddressIndex);
		}

		/// <summary>
		/// Keys are stored lower-cased, so lookups ignore case. A key already registered throws.
		/// </summary>
		public void Register(string armoniaKey, MemoryAreaDetailed area)
		{
			var key = armoniaKey.ToLowerInvariant();
			m_KeyToArea.Add(key, area);
			m_AreaToKey[area] = key;
		}

		/// <summary>
		/// Null for an unknown key.
		/// </summary>
		public MemoryAreaDetailed ToMemoryArea(string armoniaKey)
		{
			if (armoniaKey == null)
				return null;
			return m_KeyToArea.TryGetValue(armoniaKey.ToLowerInvariant(), out var area) ? area : null;
		}

		/// <summary>
		/// The area that starts at the address and has the size. Where several do (an area and
		/// its only field), the one with a key is returned, else the innermost. Null when none.
		/// </summary>
		public MemoryAreaDetailed ToMemoryArea(uint address, uint size)
		{
			return m_AddressToArea.Value.TryGetValue(Tuple.Create(address, size), out var area) ? area : null;
		}

		/// <summary>
		/// Null for an area that has no key.
		/// </summary>
		public string ToArmoniaKey(MemoryAreaDetailed area)
		{
			if (area == null)
				return null;
			return m_AreaToKey.TryGetValue(area, out var key) ? key : null;
		}

		public string ToArmoniaKey(uint address, uint size) => ToArmoniaKey(ToMemoryArea(address, size));

		/// <summary>
		/// Every registered key with its area, leaving out areas that need a newer firmware.
		/// </summary>
		public IEnumerable<KeyValuePair<string, MemoryAreaDetailed>> GetArmoniaTree(FirmwareVersion compatibleWithFirmwareVersion)
		{
			return m_KeyToArea.Where(x => x.Value.MinimumFirmwareVersion <= compatibleWithFirmwareVersion);
		}

		private Dictionary<Tuple<uint, uint>, MemoryAreaDetailed> buildAddressIndex()
		{
			var index = new Dictionary<Tuple<uint, uint>, MemoryAreaDetailed>();
			// Fields come after the area holding them, so the innermost area of a given start and
			// size is the one kept; keyed areas then take precedence.
			foreach (var area in GetFieldsTree())
				index[Tuple.Create(area.StartAddress, area.Size)] = area;
			foreach (var area in m_AreaToKey.Keys)
				index[Tuple.Create(area.StartAddress, area.Size)] = area;
			return index;
		}
	}
}
