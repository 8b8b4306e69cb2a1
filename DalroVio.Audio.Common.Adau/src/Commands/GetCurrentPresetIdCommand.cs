/*
 * First inner command of GetCurrentPresetCommand; it asks a module for its current preset number
 * and sets busy state.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetCurrentPresetIdCommand : BaseCommand
    {
        public GetCurrentPresetIdCommand(uint moduleId)
            : base(moduleId)
        {
            m_SetBusyState = true;
        }
    }
}
