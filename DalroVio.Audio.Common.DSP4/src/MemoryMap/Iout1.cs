/*
 * Meter at offset 0x18 of the meters area with Size 4, just after Vout1 at 0x14.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Iout1 : MetersArea
    {
        private const int IOUT1_OFFSET = 0x18;

        public Iout1() : base()
        {
            CalculateStart();
            AddressOffset = IOUT1_OFFSET;
            Size = 4;
        }


    }

}
