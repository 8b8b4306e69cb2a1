/*
 * Addresses one module's 4-byte temperature scale factor in the miscellaneous block: module B at
 * offset 4, every other module at offset 0.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class TemperatureScaleFactor : MiscellaneousStruct
    {
        private const int OFFSET = 0;
        public TemperatureScaleFactor(ModuleIdentifier module)
        {
            CalculateStart();
            Size = 4;
            int pos = 0;
            if (module == ModuleIdentifier.K_DSP_MODULE_B)
            {
                ++pos;
            }
            AddressOffset = (uint)(pos * Size);
        }
    }
}
