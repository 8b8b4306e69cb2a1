/*
 * Base for input channel entries at the absolute start 0x0480B000 with offset 0; it leaves Size to
 * the derived classes.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputChannelStruct : MemoryArea
    {
        private const uint INPUT_CHANNEL_START = 0x0480B000;
        public InputChannelStruct() : base(0, 0, 0)
        {
            StartAddress = INPUT_CHANNEL_START;
            AddressOffset = 0;
        }

        
    }
}
