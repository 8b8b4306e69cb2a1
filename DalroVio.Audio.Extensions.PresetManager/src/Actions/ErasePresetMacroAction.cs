/*
 * Macro step that sends a DeletePreset command for one storage area and slot. It counts as
 * succeeded unless the reply is a rejection, and its name and description mention the storage.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Entities;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class ErasePresetMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;
        private readonly string m_Name;

        /// <summary>
        /// Deletes the preset in the given storage slot (0 based); a rejected reply counts as failure.
        /// </summary>
        public ErasePresetMacroAction(MemoryTypeEnum storage, byte presetId)
            : base(new DeletePreset(storage, presetId), null, true, true, null, null, _Helper.HasSucceededIfNotRejected)
        {
            m_Name = "Erase preset from " + storage;
            // The slot is shown 1-based. presetId is promoted to int before the addition, so slot
            // 255 reads as 256 rather than wrapping.
            m_Description = "Erase preset from " + storage + " @ slot " + (presetId + 1);
        }

        public override string Name
        {
            get { return m_Name; }
        }

        public override string Description
        {
            get { return m_Description; }
        }
    }
}
