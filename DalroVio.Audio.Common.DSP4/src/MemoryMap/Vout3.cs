/*
 * Meter at offset 0x24 of the meters area with Size 4, right after Iout0 at 0x20.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Vout3 : MetersArea
    {
        private const int VOUT3_OFFSET = 0x24;

        public Vout3() : base()
        {
            CalculateStart();
            AddressOffset = VOUT3_OFFSET;
            Size = 4;
        }


    }

}
