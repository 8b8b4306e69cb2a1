/*
 * Meter at offset 0x2C of the meters area with Size 4, after Vout3 (0x24) and Iout3 (0x28).
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Vout2 : MetersArea
    {
        private const int VOUT2_OFFSET = 0x2C;

        public Vout2() : base()
        {
            CalculateStart();
            AddressOffset = VOUT2_OFFSET;
            Size = 4;
        }


    }

}
