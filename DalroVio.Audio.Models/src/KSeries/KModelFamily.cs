/*
 * Describes the device family shared by the K models: the preset actions it supports, its preset
 * memory slots, and a fixed family identifier passed to the base.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KSeries
{
	public class KModelFamily : DeviceFamily, ISupportPresetManager
	{	
		/// <summary>
		/// Each read builds a new list, so a caller that changes it does not affect later reads.
		/// </summary>
		public override List<PresetsActions> SupportedPresetActions => new List<PresetsActions>() {
			PresetsActions.Load,
			PresetsActions.SetAndLoad,
			PresetsActions.Store
		};

		public override DeviceFamilyMemorySlot[] GetSlots()
		{
			// Every call builds a fresh array of five read-write slots, each holding 50 presets.
			DeviceFamilyMemorySlot[] slots = new []{
				new DeviceFamilyMemorySlot()
				{
					Description = "ListFile",
					MemoryAccess = MemoryAccessEnum.ReadWrite,
					MemoryType = MemoryTypeEnum.ListFile,
					NumberOfPresets = 50,
				},
				new DeviceFamilyMemorySlot()
				{
					Description = "EEPROM",
					MemoryAccess = MemoryAccessEnum.ReadWrite,
					MemoryType = MemoryTypeEnum.EEPROM,
					NumberOfPresets = 50,
				},
				new DeviceFamilyMemorySlot()
				{
					Description = "SmartCard0",
					MemoryAccess = MemoryAccessEnum.ReadWrite,
					MemoryType = MemoryTypeEnum.SmartCard0,
					NumberOfPresets = 50,
				},
				new DeviceFamilyMemorySlot()
				{
					Description = "SmartCard1",
					MemoryAccess = MemoryAccessEnum.ReadWrite,
					MemoryType = MemoryTypeEnum.SmartCard0,
					NumberOfPresets = 50,
				},
				new DeviceFamilyMemorySlot()
				{
					Description = "SmartCard2",
					MemoryAccess = MemoryAccessEnum.ReadWrite,
					MemoryType = MemoryTypeEnum.SmartCard0,
					NumberOfPresets = 50,
				}
			};
			return slots;
		}

		public KModelFamily() : base("{9CC63A9C-3197-47FD-8A58-1E42B934E656}", null)
		{
			// The description is set once here, and HandlesPresetLocking is switched on for every
			// K family instance.
			Description = "K | 3904 | 5204";
			HandlesPresetLocking = true;
		}
	}
}
