/*
 * Command carrying a speaker preset library item to upload and its callback. Its CommandResult
 * hides the base class member with a separate settable flag, so code holding a BaseCommand
 * reference reads a different value.
 */
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Models.Flexa.Commands
{
    public class SpeakerPresetUpload : BaseCommand, IHaveCallbackCommand
    {
        public SpeakerPresetLibraryItem Preset => m_Preset;

        private readonly SpeakerPresetLibraryItem m_Preset;

        public CommandCallBack CommandHandlerCallBack { get; private set; }

        public new bool CommandResult { get; set; }

        public SpeakerPresetUpload(CommandCallBack callBack, SpeakerPresetLibraryItem preset)
        {
            CommandHandlerCallBack = callBack;
            m_Preset = preset;
        }
    }
}
