/*
 * Meter at offset 0x04 of the meters area with Size 4, after InputSelected at 0x00.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Vin : MetersArea
    {
        private const int VIN_OFFSET = 0x04;

        public Vin() : base()
        {
            CalculateStart();
            AddressOffset = VIN_OFFSET;
            Size = 4;
        }


    }

}
