/*
 * Meter at offset 0x28 of the meters area with Size 4, just after Vout3 at 0x24.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Iout3 : MetersArea
    {
        private const int IOUT3_OFFSET = 0x28;

        public Iout3() : base()
        {
            CalculateStart();
            AddressOffset = IOUT3_OFFSET;
            Size = 4;
        }


    }

}
