/*
 * Meter at offset 0x10 of the meters area with Size 4, directly after Aux0 at 0x0C.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Aux1 : MetersArea
    {
        private const int AUX1_OFFSET = 0x10;

        public Aux1() : base()
        {
            CalculateStart();
            AddressOffset = AUX1_OFFSET;
            Size = 4;
        }


    }

}
