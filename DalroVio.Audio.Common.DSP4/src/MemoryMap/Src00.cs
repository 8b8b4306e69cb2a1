/*
 * Meter at offset 0x34 of the meters area with Size 4, after Iout2 at 0x30.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Src00 : MetersArea
    {
        private const int SRC00_OFFSET = 0x34;

        public Src00() : base()
        {
            CalculateStart();
            AddressOffset = SRC00_OFFSET;
            Size = 4;
        }


    }

}
