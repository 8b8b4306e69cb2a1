/*
 * Carries a module's current preset number. GetCurrentPresetCommand casts its inner result to this
 * type to read CurrentPreset.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateCurrentPresetIdOperation : BaseOperation
    {
        public byte CurrentPreset { get; private set; }
        public UpdateCurrentPresetIdOperation(uint id, byte currentPreset)
            : base(id)
        {
            CurrentPreset = currentPreset;
        }
    }
}
