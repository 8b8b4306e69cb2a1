/*
 * Meter at offset 0x38 of the meters area with Size 4, between Src00 and Src10.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Src01 : MetersArea
    {
        private const int SRC01_OFFSET = 0x38;

        public Src01() : base()
        {
            CalculateStart();
            AddressOffset = SRC01_OFFSET;
            Size = 4;
        }


    }

}
