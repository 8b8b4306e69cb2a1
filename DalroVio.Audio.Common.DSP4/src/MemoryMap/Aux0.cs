/*
 * Meter at offset 0x0C of the meters area with Size 4, between VinHiRes (0x08) and Aux1 (0x10).
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Aux0 : MetersArea
    {
        private const int AUX0_OFFSET = 0x0C;

        public Aux0() : base()
        {
            CalculateStart();
            AddressOffset = AUX0_OFFSET;
            Size = 4;
        }


    }

}
