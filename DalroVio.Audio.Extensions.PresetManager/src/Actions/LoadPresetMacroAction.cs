/*
 * Defines a macro action that sends a preset-load command and then waits a storage-dependent time
 * before the macro goes on. The base invoke-command action runs the command and counts any reply
 * that is not rejected as success. This class adds a storage-based name, a slot-numbered
 * description, and a token whose wait depends on the storage.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Macroing;
using System;
using System.Linq;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class LoadPresetMacroAction : InvokeCommandMacroAction
    {
        /// <summary>
        /// Loading from EEPROM waits 20 s; every other storage waits 90 s.
        /// </summary>
        private const int EEPROM_LOAD_WAIT_SECONDS = 20;
        private const int SMART_CARD_LOAD_WAIT_SECONDS = 90;

        private readonly string m_Description;
        private readonly MemoryTypeEnum m_Storage;

        /// <summary>
        /// Loads the preset in the given storage slot (0 based); a rejected reply counts as failure.
        /// </summary>
        public LoadPresetMacroAction(Command command, MemoryTypeEnum storage, byte presetId, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute, bool requiresCommunicationPause = false)
            : base(command, null, requiresCommunicationPause, true, isSupportedBy, canExecute, _Helper.HasSucceededIfNotRejected)
        {
            m_Storage = storage;
            // The slot is shown 1 based, so presetId 0 reads "slot 1"; the byte is widened to int,
            // so 255 gives "slot 256" without wrapping.
            m_Description = "Load preset from " + storage + " @ slot " + (presetId + 1);
        }

        public override string Name
        {
            get { return "Load preset from " + m_Storage; }
        }

        public override string Description
        {
            get { return m_Description; }
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            // Only Eeprom gets the short wait; any other storage value falls through to the 90 s
            // wait.
            return new InvokeCommandAndWaitMacroActionToken((m_Storage == MemoryTypeEnum.Eeprom ?
                  TimeSpan.FromSeconds(EEPROM_LOAD_WAIT_SECONDS) : TimeSpan.FromSeconds(SMART_CARD_LOAD_WAIT_SECONDS)), this, macro);
        }
    }
}
