/*
 * Meter at offset 0x08 of the meters area with Size 4, between Vin and Aux0.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class VinHiRes : MetersArea
    {
        private const int VIN_HI_RES_OFFSET = 0x08;

        public VinHiRes() : base()
        {
            CalculateStart();
            AddressOffset = VIN_HI_RES_OFFSET;
            Size = 4;
        }


    }

}
