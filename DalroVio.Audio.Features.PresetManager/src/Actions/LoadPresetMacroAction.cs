using DalroVio.Extensions;
using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
	/// <summary>
	/// Specialized function that loads a preset
	/// </summary>
	public class LoadPresetMacroAction : InvokeCommandMacroAction
	{
		/// <summary>
		/// Seconds to wait after a load command is acknowledged, chosen by storage type in
		/// CreateToken.
		/// </summary>
		private const int EEPROM_LOAD_WAIT_SECONDS = 20;
		private const int SMART_CARD_LOAD_WAIT_SECONDS = 90;

		private readonly string m_Description;
		private readonly MemoryTypeEnum m_Storage;

		public override string Name
		{
			get
			{
				return "Load preset from " + m_Storage;
			}
		}

		public override string Description
		{
			get
			{
				return m_Description;
			}
		}

		/// <summary>
		/// Create a class instance
		/// </summary>
		/// <param name="command">command to invoke to upload preset</param>
		/// <param name="storage">storage type</param>
		/// <param name="presetId">0 based index of preset to load</param>
		/// <param name="isSupportedBy">callback indicating if this action is supported</param>
		/// <param name="canExecute">callback indicating if this action can execute</param>
		/// <param name="requiresCommunicationPause">indicates if communication link needs to be paused before doing this action</param>
		public LoadPresetMacroAction(Command command, MemoryTypeEnum storage, byte presetId, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute, bool requiresCommunicationPause = false)
			: base(command, null, requiresCommunicationPause, true, isSupportedBy, canExecute, _Helper.HasSucceededIfNotRejected)
		{
			m_Storage = storage;
			// Slot is shown 1-based: presetId 0 displays as "slot 1".
			m_Description = "Load preset from " + storage + " @ slot " + (presetId + 1);
		}

		public override MacroActionToken CreateToken(Macro macro)
		{
			// Only EEPROM gets the 20 second wait; every other storage type, not just smart cards,
			// waits 90 seconds.
			return new InvokeCommandAndWaitMacroActionToken(m_Storage == MemoryTypeEnum.EEPROM ? EEPROM_LOAD_WAIT_SECONDS.Seconds() : SMART_CARD_LOAD_WAIT_SECONDS.Seconds(), this, macro);
		}
	}
}
