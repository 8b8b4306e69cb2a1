
/*
 * Carries a module's raw preset entry bytes. The array is kept by reference, so later changes to
 * it show through.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdatePresetDataOperation : BaseOperation
    {
        public byte[] PresetEntry { get; private set; }

        public UpdatePresetDataOperation(uint id, byte[] presetEntry)
            : base(id)
        {
            PresetEntry = presetEntry;       
        }
    
    }
}
