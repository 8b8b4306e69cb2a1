/*
 * Requests the mute state of one module and sets the inherited busy-state flag.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetMuteCommand : BaseCommand
    {
        public GetMuteCommand(uint moduleId)
            : base(moduleId)
        {
            m_SetBusyState = true;
        }
    }
}
