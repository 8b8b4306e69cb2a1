/*
 * Meter at offset 0x3C of the meters area with Size 4, between Src01 and Src11.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Src10 : MetersArea
    {
        private const int SRC10_OFFSET = 0x3C;

        public Src10() : base()
        {
            CalculateStart();
            AddressOffset = SRC10_OFFSET;
            Size = 4;
        }


    }

}
