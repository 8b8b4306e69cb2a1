/*
 * Requests the preset load protection setting of one module by ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetPresetLoadProtection : BaseCommand
    {
        public GetPresetLoadProtection(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
