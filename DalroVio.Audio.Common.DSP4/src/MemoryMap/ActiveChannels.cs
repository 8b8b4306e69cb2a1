/*
 * Addresses the 4-byte word at offset 8 of the miscellaneous block, after the two temperature
 * words at 0 and 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ActiveChannels : MiscellaneousStruct
    {
        private const int OFFSET = 8;
        public ActiveChannels()
        {
            CalculateStart();            
            Size = 4;
            AddressOffset = OFFSET;
        }
    }
}
