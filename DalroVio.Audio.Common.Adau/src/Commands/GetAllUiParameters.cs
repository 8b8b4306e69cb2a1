/*
 * Requests all UI parameters of one module and sets the inherited busy-state flag.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetAllUiParameters : BaseCommand
    {
        public GetAllUiParameters(uint moduleId)
            : base(moduleId)
        {
            m_SetBusyState = true;
        }
    }
}
