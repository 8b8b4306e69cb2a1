/*
 * Adds no fields to BaseOperation and carries only the ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class SetPresetRawDataOperation : BaseOperation
    {
        public SetPresetRawDataOperation(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
