/*
 * Requests firmware information from one module, with no data beyond the ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetFirmwareInfoCommand : BaseCommand
    {
        public GetFirmwareInfoCommand(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
