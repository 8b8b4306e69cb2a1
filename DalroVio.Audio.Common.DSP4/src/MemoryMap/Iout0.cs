/*
 * Meter at offset 0x20 of the meters area with Size 4, just after Vout0 at 0x1C.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Iout0 : MetersArea
    {
        private const int IOUT0_OFFSET = 0x20;

        public Iout0() : base()
        {
            CalculateStart();
            AddressOffset = IOUT0_OFFSET;
            Size = 4;
        }
    }
}
