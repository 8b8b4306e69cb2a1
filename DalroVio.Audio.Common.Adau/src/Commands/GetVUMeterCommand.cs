/*
 * Requests VU meter readings from one module, identified only by ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetVUMeterCommand : BaseCommand
    {
        public GetVUMeterCommand(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
