/*
 * Command carrying a preset entry to upload and the callback to invoke for it. CommandResult hides
 * the base member with its own settable flag, so which one is read depends on the static type
 * used.
 */
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Commands
{
    public class PresetUpload : BaseCommand, IHaveCallbackCommand
    {
        public PresetEntry PresetEntry => m_Entry;

        private readonly PresetEntry m_Entry;
            
        public new bool CommandResult { get; set; }

        public CommandCallBack CommandHandlerCallBack { get; private set; }

        public PresetUpload(CommandCallBack callBack, PresetEntry entry)
        {
            CommandHandlerCallBack = callBack;
            m_Entry = entry;
        }
    }
}
