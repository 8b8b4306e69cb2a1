/*
 * Meter at offset 0x14 of the meters area with Size 4, directly after Aux1 at 0x10.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Vout1 : MetersArea
    {
        private const int VOUT1_OFFSET = 0x14;

        public Vout1() : base()
        {
            CalculateStart();
            AddressOffset = VOUT1_OFFSET;
            Size = 4;
        }


    }

}
