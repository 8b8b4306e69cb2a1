/*
 * Requests locking parameters for one preset of one module, keeps the preset number as
 * PresetIndex, and sets busy state.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetLockingParametersCommand : BaseCommand
    {
        public byte PresetIndex { get; private set; }
        public GetLockingParametersCommand(uint moduleId, byte presetNo)
            : base(moduleId)
        {
            m_SetBusyState = true;
            PresetIndex = presetNo;
        }
    }
}
