/*
 * Requests the name of one preset on one module. GetPresetList issues four of these per module,
 * for presets 0 to 3.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetCurrentPresetNameCommand : BaseCommand
    {
        public readonly byte PresetNo;
        public GetCurrentPresetNameCommand(uint moduleId, byte presetNo)
            : base(moduleId)
        {
            m_SetBusyState = true;
            PresetNo = presetNo;
        }
    }
}
