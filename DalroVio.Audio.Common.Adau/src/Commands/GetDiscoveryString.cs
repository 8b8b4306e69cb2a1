/*
 * Requests the discovery string of one module, identified only by ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetDiscoveryString : BaseCommand
    {
        public GetDiscoveryString(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
