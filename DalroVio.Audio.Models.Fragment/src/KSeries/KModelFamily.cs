/*
 * Describes the K series device family for preset management. It allows loading, saving and
 * deleting presets, handles preset locking itself, and offers five memory slots. GetSlots and
 * SupportedPresetActions build new objects on every call, so a caller can change what it receives
 * without affecting later calls.
 */
using DalroVio.Entities;
using DalroVio.Entities.Core;
using DalroVio.Entities.Core.Events.Components.PresetManagement;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KSeries
{
	using Entities = DalroVio.Entities;

	public class KModelFamily : Entities.DeviceFamily, Entities.ISupportPresetManager
	{
		#region ISupportPresetManager Members

		public override List<PresetsActions> SupportedPresetActions
		{
			get
			{
				return new List<PresetsActions> { PresetsActions.Load, PresetsActions.Save, PresetsActions.Delete };
			}
		}
		#endregion

		#region Constructors

		public KModelFamily() : base("{9CC63A9C-3197-47FD-8A58-1E42B934E656}", null)
		{
			Description = "K | 3904 | 5204";
			HandlesPresetLocking = true;
		}

		#endregion

		#region Entities.DeviceFamily Members

		/// <summary>
		/// Every slot is SaveAndLoad with 50 presets, so the family offers 250 preset positions
		/// across the list file, the EEPROM and the three smart card memories.
		/// </summary>
		public override DeviceFamilyMemorySlot[] GetSlots()
		{
			return new[]
			{
				new DeviceFamilyMemorySlot
				{
					Description     = "ListFile",
					MemoryAccess    = MemoryAccessEnum.SaveAndLoad,
					MemoryType      = MemoryTypeEnum.ListFile,
					NumberOfPresets = 50
				},
				new DeviceFamilyMemorySlot
				{
					Description     = "EEPROM",
					MemoryAccess    = MemoryAccessEnum.SaveAndLoad,
					MemoryType      = MemoryTypeEnum.InternalEEprom,
					NumberOfPresets = 50
				},
				new DeviceFamilyMemorySlot
				{
					Description     = "SmartCard0",
					MemoryAccess    = MemoryAccessEnum.SaveAndLoad,
					MemoryType      = MemoryTypeEnum.BackupRam0,
					NumberOfPresets = 50
				},
				new DeviceFamilyMemorySlot
				{
					Description     = "SmartCard1",
					MemoryAccess    = MemoryAccessEnum.SaveAndLoad,
					MemoryType      = MemoryTypeEnum.BackupRam1,
					NumberOfPresets = 50
				},
				new DeviceFamilyMemorySlot
				{
					Description     = "SmartCard2",
					MemoryAccess    = MemoryAccessEnum.SaveAndLoad,
					MemoryType      = MemoryTypeEnum.BackupRam2,
					NumberOfPresets = 50
				}
			};
		}

		#endregion
	}
}
