/*
 * Requests one module's device status and carries nothing beyond the ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetDeviceStatusCommand : BaseCommand
    {
        public GetDeviceStatusCommand(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
