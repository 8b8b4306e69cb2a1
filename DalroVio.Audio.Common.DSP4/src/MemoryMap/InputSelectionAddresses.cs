/*
 * Size 1 entry at offset 0x05 under the status block (offset 0x500 of the main base area, Size
 * 0x64), set after CalculateStart runs.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputSelectionAddresses : StatusAddresses
    {
        private const uint INPUT_PLAYING_OFFSET = 0x00000005;

        public InputSelectionAddresses() : base()
        {
            CalculateStart();
            AddressOffset = INPUT_PLAYING_OFFSET;
            Size = 0x0001;
        }

    }
}
