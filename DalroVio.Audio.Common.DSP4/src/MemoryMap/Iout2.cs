/*
 * Meter at offset 0x30 of the meters area with Size 4, just after Vout2 at 0x2C.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Iout2 : MetersArea
    {
        private const int IOUT2_OFFSET = 0x30;

        public Iout2() : base()
        {
            CalculateStart();
            AddressOffset = IOUT2_OFFSET;
            Size = 4;
        }


    }

}
