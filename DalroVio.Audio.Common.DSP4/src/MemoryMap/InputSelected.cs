/*
 * Meter at offset 0x00 of the meters area with Size 4, ahead of Vin at 0x04.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputSelected : MetersArea
    {
        private const int INPUT_SELECTED_OFFSET = 0x00;

        public InputSelected() : base()
        {
            CalculateStart();
            AddressOffset = INPUT_SELECTED_OFFSET;
            Size = 4;
        }


    }

}
