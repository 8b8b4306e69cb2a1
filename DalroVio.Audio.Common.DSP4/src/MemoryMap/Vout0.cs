/*
 * Meter at offset 0x1C of the meters area with Size 4, placed after Vout1 (0x14) and Iout1 (0x18).
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Vout0 : MetersArea
    {
        private const int VOUT0_OFFSET = 0x1C;

        public Vout0() : base()
        {
            CalculateStart();
            AddressOffset = VOUT0_OFFSET;
            Size = 4;
        }


    }

}
