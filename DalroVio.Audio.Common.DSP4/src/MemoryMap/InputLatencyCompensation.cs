/*
 * Entry at offset 0x08 of the input channel struct with Size 4, between the pink noise level and
 * the aux delay.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputLatencyCompensation : InputChannelStruct
    {
        private const int OFFSET = 0x08;

        public InputLatencyCompensation() : base()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 0x4;
        }


    }
}
