/*
 * GetCurrentPresetCommand adds this once the current preset number is known. It asks for that
 * preset's DT data and sets busy state.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetCurrentPresetDTCommand : BaseCommand
    {
        public byte PresetNo { get; private set; }

        public GetCurrentPresetDTCommand(uint moduleId, byte presetNo)
            : base(moduleId)
        {
            m_SetBusyState = true;
            PresetNo = presetNo;
        }
    }
}
