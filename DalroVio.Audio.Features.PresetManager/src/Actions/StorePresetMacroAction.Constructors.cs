using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
	public partial class StorePresetMacroAction
	{
		/// <summary>
		/// Stores the preset the device is playing in the given storage slot (0 based), under the name
		/// the device reports for it; a rejected reply counts as failure.
		/// </summary>
		public StorePresetMacroAction(MemoryTypeEnum storage, Byte presetId)
			: this("SaveCurrentPreset", storage, actionArgs => new SaveCurrentPreset(storage, presetId), _Helper.IsKAmplifier, null, _Helper.HasSucceededIfNotRejected)
		{
			// Slot is shown 1-based: presetId 0 displays as "slot 1".
			m_Description = "Store preset on " + storage + " @ slot " + (presetId + 1);
		}

		/// <summary>
		/// Stores the preset the device is playing in the given storage slot (0 based) under the given
		/// name; a rejected reply counts as failure.
		/// </summary>
		public StorePresetMacroAction(MemoryTypeEnum storage, Byte presetId, String name)
			: this("SaveCurrentPreset", storage, actionArgs => new Audio.Common.Commands.KFRONT.SaveCurrentPreset(storage, presetId, name), _Helper.IsKAmplifier, null, _Helper.HasSucceededIfNotRejected)
		{
			m_Description = "Store preset \"" + name + "\" on " + storage + " @ slot " + (presetId + 1);
		}
	}
}
