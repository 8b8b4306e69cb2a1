/*
 * Requests the power supply status of one module, addressed by ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetPowerSupplyStatusCommand : BaseCommand
    {
        public GetPowerSupplyStatusCommand(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
